/*
 * Registers one large crusher machine and twelve single-input, single-output recipes that run only
 * on it. RegisterData builds the machine first, because each recipe is bound to the MachineProto
 * that BuildAndAdd returns. It then calls one private helper per recipe. Each helper converts 263
 * × mult of one product into the same amount of another and sets how long the cycle takes. The
 * machine name and description come from ModTranslation, so ModTranslation.Initialize must run
 * first, as CustomCrusherMod.RegisterPrototypes does just before it creates this class.
 */
using Mafi;
using Mafi.Base;
using Mafi.Core;
using Mafi.Core.Entities.Animations;
using Mafi.Core.Factory.Machines;
using Mafi.Core.Factory.Recipes;
using Mafi.Core.Mods;
using Mafi.Core.Products;
using Mafi.Core.Prototypes;

namespace CustomCrusher;

/// <summary>
/// Defines the Large Crusher machine and 12 enhanced crushing recipes.
/// </summary>
internal class CustomCrusherData : IModData
{
    /// <summary>
    /// Prototype ID of the machine; the same value is used to start the machine builder in
    /// RegisterData.
    /// </summary>
    private static readonly MachineProto.ID CustomCrusherLargeId = new MachineProto.ID("CustomCrusherLarge");

    /// <summary>
    /// One ID per recipe, each with a distinct string, passed to the matching Register helper
    /// below.
    /// </summary>
    private static readonly RecipeProto.ID CustomIronOreCrushingT2Id = new RecipeProto.ID("CustomIronOreCrushingT2");
    private static readonly RecipeProto.ID CustomCopperOreCrushingT2Id = new RecipeProto.ID("CustomCopperOreCrushingT2");
    private static readonly RecipeProto.ID CustomSlagCrushingT2Id = new RecipeProto.ID("CustomSlagCrushingT2");
    private static readonly RecipeProto.ID CustomRockCrushingT2Id = new RecipeProto.ID("CustomRockCrushingT2");
    private static readonly RecipeProto.ID CustomGravelCrushingT2Id = new RecipeProto.ID("CustomGravelCrushingT2");
    private static readonly RecipeProto.ID CustomQuartzCrushingT2Id = new RecipeProto.ID("CustomQuartzCrushingT2");
    private static readonly RecipeProto.ID CustomQuartzMillingT2Id = new RecipeProto.ID("CustomQuartzMillingT2");
    private static readonly RecipeProto.ID CustomUraniumCrushingT2Id = new RecipeProto.ID("CustomUraniumCrushingT2");
    private static readonly RecipeProto.ID CustomGoldOreCrushingT2Id = new RecipeProto.ID("CustomGoldOreCrushingT2");
    private static readonly RecipeProto.ID CustomGoldOreMillingT2Id = new RecipeProto.ID("CustomGoldOreMillingT2");
    private static readonly RecipeProto.ID CustomBauxiteMillingT2Id = new RecipeProto.ID("CustomBauxiteMillingT2");
    private static readonly RecipeProto.ID CustomTitaniumOreCrushingT2Id = new RecipeProto.ID("CustomTitaniumOreCrushingT2");

    /// <summary>
    /// Runs once per registration pass; machine creation must stay ahead of the recipe calls, since
    /// they all take the returned customCrusherMachine.
    /// </summary>
    public void RegisterData(ProtoRegistrator registrator)
    {
        // Durations for basic crushing (20s) and fine grinding (30s).
        Duration basicCrush = 20.Seconds();
        // fineGrind is passed to iron, copper and bauxite; basicCrush to slag, rock, gravel and
        // both quartz recipes. Uranium, gold and titanium ignore both and set their own durations.
        Duration fineGrind = 30.Seconds();

        // Both strings go through ModTranslation.Get, which relies on ModTranslation.Initialize
        // having already loaded the mod's translation files from its root directory.
        string machineName = ModTranslation.Get("大型粉碎机");
        string machineDescription = ModTranslation.Get("高效的大型粉碎机，处理能力是大粉碎机的70倍。");

        // The chain sets cost, a 1 kW power draw, the toolbar category and the layout, then reuses
        // the base game's crusher prefab and crusher sound with a looping animation. Each layout
        // string is one row of the footprint. The letter-and-arrow markers at the row ends are
        // where products are connected, so the rows must stay aligned when edited.
        MachineProto customCrusherMachine = registrator.MachineProtoBuilder.Start(machineName, CustomCrusherLargeId, "name of a machine").Description(machineDescription, machineName
        ).SetCost(CustomIds.Costs.CustomCrusherLarge
        ).SetElectricityConsumption(1.Kw()
        ).SetCategories(Ids.ToolbarCategories.Production_General
        ).AddCategoriesNotUnlockedByThis(Ids.ToolbarCategories.Smelting_Iron, Ids.ToolbarCategories.Smelting_Copper, Ids.ToolbarCategories.Smelting_Silicon, Ids.ToolbarCategories.Smelting_Gold, Ids.ToolbarCategories.Smelting_Aluminum, Ids.ToolbarCategories.Smelting_Titanium, Ids.ToolbarCategories.Power_Nuclear
        ).SetLayout(["   [2][2][2][2][2][2]                              ", "A~>[3][3][3][3][3][3][3][3][3][3][3][3][3][3]>~T   ", "B~>[3][3][3][3][4][4][3][3][3][3][3][3][3][3]>~Z   ", "C~>[3][3][3][3][4][4][3][3][3][3][3][3][3][3][2]>~Y", "D~>[3][3][3][3][4][4][4][4][4][4][4][4][4][3][2]>~X", "E~>[3][3][3][3][4][4][3][3][3][3][3][3][3][3][2]>~W", "         F~>[3][4][4][3][3][3][3][3][3][3][3]>~H   ", "         G~>[3][3][3][3][3][3][3][3][3][3][3]>~R   "]
        ).SetPrefabPath("Assets/Base/Machines/MetalWorks/CrusherT2.prefab"
        ).SetCustomIconPath("CustomCrusher/CustomCrusher.png"
        ).SetAnimationParams(AnimationParams.Loop()
        ).SetMachineSound("Assets/Base/Machines/MetalWorks/CrusherT1/Crusher_Sound.prefab"
        ).EnableSemiInstancedRendering()
        .BuildAndAdd();

        // Every call passes mult = 1, so each recipe moves 263 units in and 263 units out per
        // cycle. Raising mult scales input and output together and keeps the 1:1 ratio.
        RegisterIronOreCrushing(registrator, customCrusherMachine, CustomIronOreCrushingT2Id, 1, fineGrind);
        RegisterCopperOreCrushing(registrator, customCrusherMachine, CustomCopperOreCrushingT2Id, 1, fineGrind);
        RegisterSlagCrushing(registrator, customCrusherMachine, CustomSlagCrushingT2Id, 1, basicCrush);
        RegisterRockCrushing(registrator, customCrusherMachine, CustomRockCrushingT2Id, 1, basicCrush);
        RegisterGravelCrushing(registrator, customCrusherMachine, CustomGravelCrushingT2Id, 1, basicCrush);
        RegisterQuartzCrushing(registrator, customCrusherMachine, CustomQuartzCrushingT2Id, 1, basicCrush);
        RegisterQuartzMilling(registrator, customCrusherMachine, CustomQuartzMillingT2Id, 1, basicCrush);
        // These three helpers take no duration argument, so changing basicCrush or fineGrind does
        // not affect them.
        RegisterUraniumCrushing(registrator, customCrusherMachine, CustomUraniumCrushingT2Id, 1);
        RegisterGoldOreCrushing(registrator, customCrusherMachine, CustomGoldOreCrushingT2Id, 1);
        RegisterGoldOreMilling(registrator, customCrusherMachine, CustomGoldOreMillingT2Id, 1);
        RegisterBauxiteMilling(registrator, customCrusherMachine, CustomBauxiteMillingT2Id, 1, fineGrind);
        RegisterTitaniumOreCrushing(registrator, customCrusherMachine, CustomTitaniumOreCrushingT2Id, 1);
    }

    /// <summary>
    /// Every helper follows the same pattern: start a recipe with the given ID, add one input and
    /// one output of equal quantity, register it, then bind it to the machine with a cycle time.
    /// </summary>
    private static void RegisterIronOreCrushing(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult, Duration duration)
    {
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.IronOre)
            .AddOutput(263 * mult, Ids.Products.IronOreCrushed)
            .BuildAndAdd().BindTo(machine, duration);
    }

    private static void RegisterCopperOreCrushing(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult, Duration duration)
    {
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.CopperOre)
            .AddOutput(263 * mult, Ids.Products.CopperOreCrushed)
            .BuildAndAdd().BindTo(machine, duration);
    }

    private static void RegisterSlagCrushing(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult, Duration duration)
    {
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.Slag)
            .AddOutput(263 * mult, Ids.Products.SlagCrushed)
            .BuildAndAdd().BindTo(machine, duration);
    }

    private static void RegisterRockCrushing(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult, Duration duration)
    {
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.Rock)
            .AddOutput(263 * mult, Ids.Products.Gravel)
            .BuildAndAdd().BindTo(machine, duration);
    }

    /// <summary>
    /// The cycle time is tripled here, so with basicCrush (20 s) gravel to manufactured sand takes
    /// 60 s per 263 units.
    /// </summary>
    private static void RegisterGravelCrushing(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult, Duration duration)
    {
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.Gravel)
            .AddOutput(263 * mult, Ids.Products.ManufacturedSand)
            .BuildAndAdd().BindTo(machine, 3 * duration);
    }

    private static void RegisterQuartzCrushing(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult, Duration duration)
    {
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.Quartz)
            .AddOutput(263 * mult, Ids.Products.QuartzCrushed)
            .BuildAndAdd().BindTo(machine, duration);
    }

    /// <summary>
    /// This consumes the output of the quartz crushing recipe, so the two form a chain on the same
    /// machine. Tripling basicCrush gives 60 s per cycle, three times the 20 s crushing step.
    /// </summary>
    private static void RegisterQuartzMilling(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult, Duration duration)
    {
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.QuartzCrushed)
            .AddOutput(263 * mult, Ids.Products.Sand)
            .BuildAndAdd().BindTo(machine, 3 * duration);
    }

    /// <summary>
    /// The fixed 60 s makes uranium the slowest single-step recipe here; mult still scales the
    /// amounts.
    /// </summary>
    private static void RegisterUraniumCrushing(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult)
    {
        Duration uraniumCrush = 60.Seconds();
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.UraniumOre)
            .AddOutput(263 * mult, Ids.Products.UraniumOreCrushed)
            .BuildAndAdd().BindTo(machine, uraniumCrush);
    }

    /// <summary>
    /// The 20 s equals basicCrush, but it is a separate local value, so changing basicCrush does
    /// not change gold crushing.
    /// </summary>
    private static void RegisterGoldOreCrushing(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult)
    {
        Duration goldCrush = 20.Seconds();
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.GoldOre)
            .AddOutput(263 * mult, Ids.Products.GoldOreCrushed)
            .BuildAndAdd().BindTo(machine, goldCrush);
    }

    /// <summary>
    /// This consumes the output of gold ore crushing, with a fixed 40 s cycle. A full ore-to-powder
    /// pass therefore takes 20 s plus 40 s of machine time.
    /// </summary>
    private static void RegisterGoldOreMilling(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult)
    {
        Duration goldMill = 40.Seconds();
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.GoldOreCrushed)
            .AddOutput(263 * mult, Ids.Products.GoldOrePowder)
            .BuildAndAdd().BindTo(machine, goldMill);
    }

    private static void RegisterBauxiteMilling(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult, Duration duration)
    {
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.Bauxite)
            .AddOutput(263 * mult, Ids.Products.BauxitePowder)
            .BuildAndAdd().BindTo(machine, duration);
    }

    /// <summary>
    /// The fixed 30 s matches fineGrind but is independent of it.
    /// </summary>
    private static void RegisterTitaniumOreCrushing(ProtoRegistrator registrator, MachineProto machine, RecipeProto.ID recipeId, int mult)
    {
        Duration titaniumCrush = 30.Seconds();
        registrator.RecipeProtoBuilder.Start(recipeId)
            .AddInput(263 * mult, Ids.Products.TitaniumOre)
            .AddOutput(263 * mult, Ids.Products.TitaniumOreCrushed)
            .BuildAndAdd().BindTo(machine, titaniumCrush);
    }
}
