/*
 * Checks what the mod puts into a fresh ProtosDb. For the large crusher that is its costs, power,
 * icon path and its twelve recipes in order, each turning 263 units of one product into 263 of
 * another. The small crusher's cost template is read straight from CustomIds.
 */
using System.Linq;
using CustomCrusher;
using Mafi;
using Mafi.Base;
using Mafi.Core.Factory.Machines;
using Mafi.Core.Mods;
using Mafi.Core.Products;
using Mafi.Core.Prototypes;
using Xunit;

namespace CustomCrusher.Tests;

public class RegistrationTests
{
    [Fact]
    public void RegisteringPrototypesAddsTheLargeCrusherWithItsTwelveRecipes()
    {
        var protosDb = new ProtosDb();
        IMod mod = new CustomCrusherMod(new ModManifest(TestMod.Directory));
        mod.RegisterPrototypes(new ProtoRegistrator(protosDb));

        MachineProto machine = protosDb.Get<MachineProto>("CustomCrusherLarge");
        Assert.Equal(3, machine.Costs.Tier);
        Assert.Equal(120, machine.Costs.Amount);
        Assert.Equal(6, machine.Costs.Workers);
        Assert.Equal((Fix32)56, machine.Costs.Maintenance);
        Assert.Equal(1, machine.ElectricityConsumption.Kw);
        Assert.Equal("CustomCrusher/CustomCrusher.png", machine.CustomIconPath);

        (ProductProto.ID Input, ProductProto.ID Output, int Seconds)[] expected =
        [
            (Ids.Products.IronOre, Ids.Products.IronOreCrushed, 30),
            (Ids.Products.CopperOre, Ids.Products.CopperOreCrushed, 30),
            (Ids.Products.Slag, Ids.Products.SlagCrushed, 20),
            (Ids.Products.Rock, Ids.Products.Gravel, 20),
            (Ids.Products.Gravel, Ids.Products.ManufacturedSand, 60),
            (Ids.Products.Quartz, Ids.Products.QuartzCrushed, 20),
            (Ids.Products.QuartzCrushed, Ids.Products.Sand, 60),
            (Ids.Products.UraniumOre, Ids.Products.UraniumOreCrushed, 60),
            (Ids.Products.GoldOre, Ids.Products.GoldOreCrushed, 20),
            (Ids.Products.GoldOreCrushed, Ids.Products.GoldOrePowder, 40),
            (Ids.Products.Bauxite, Ids.Products.BauxitePowder, 30),
            (Ids.Products.TitaniumOre, Ids.Products.TitaniumOreCrushed, 30),
        ];
        // Assert.Single both checks for exactly one element and returns it. Because Select is
        // lazy, these checks run only when Assert.Equal enumerates the sequence below.
        var actual = machine.Recipes.Select(r => (
            Assert.Single(r.Recipe.Inputs), Assert.Single(r.Recipe.Outputs), r.Duration.Seconds));
        // The sequences are compared element by element, so the recipes must be bound in exactly
        // this order. ProtoId does not override Equals, so the mod must use these same
        // Ids.Products instances; a new ID("IronOre") would not match.
        Assert.Equal(
            expected.Select(e => ((263, e.Input), (263, e.Output), e.Seconds)),
            actual);
    }

    [Fact]
    public void SmallCrusherCostsAreTierTwo()
    {
        var costs = CustomIds.Costs.CustomCrusher;
        Assert.Equal((2, 20, 2, (Fix32)2), (costs.Tier, costs.Amount, costs.Workers, costs.Maintenance));
    }
}
