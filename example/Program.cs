// The host's part: loads the mod from its folder as the host game would, then prints what it
// registered and what the asset database serves for the machine's icon.
using CustomCrusher;
using Mafi;
using Mafi.Core.Factory.Machines;
using Mafi.Core.Mods;
using Mafi.Core.Prototypes;
using Mafi.Unity;

// The mod folder is the first argument if one is given, otherwise the folder the program runs
// from. TestMod.RunExample adds that argument only when it is handed a folder.
string modDirectory = args.Length > 0 ? args[0] : AppContext.BaseDirectory;

var protosDb = new ProtosDb();
var registrator = new ProtoRegistrator(protosDb);
// These calls follow the host's order. Prototypes go into protosDb first, because
// RegisterDependencies is handed the filled database. The resolver is then built before EarlyInit
// and Initialize receive it, and false tells the mod that no saved game was loaded.
IMod mod = new CustomCrusherMod(new ModManifest(modDirectory));
mod.RegisterPrototypes(registrator);
var builder = new DependencyResolverBuilder();
mod.RegisterDependencies(builder, protosDb, false);
DependencyResolver resolver = builder.BuildResolver();
mod.EarlyInit(resolver);
mod.Initialize(resolver, false);

// An ID that was never registered throws here, and so does one that names a proto of another type.
MachineProto machine = protosDb.Get<MachineProto>("CustomCrusherLarge");
Console.WriteLine("Machine: " + machine.Id);
Console.WriteLine("Name: " + machine.Name);
Console.WriteLine("Description: " + machine.Description);
Console.WriteLine($"Costs: tier {machine.Costs.Tier}, {machine.Costs.Amount}, {machine.Costs.Workers} workers, maintenance {machine.Costs.Maintenance}");
Console.WriteLine("Electricity: " + machine.ElectricityConsumption);
Console.WriteLine("Categories: " + string.Join(", ", machine.Categories.Select(c => c.Value)));
Console.WriteLine("Layout:");
foreach (string row in machine.Layout)
{
    Console.WriteLine("    " + row);
}
Console.WriteLine("Icon: " + machine.CustomIconPath);
Console.WriteLine("Recipes:");
foreach (var (recipe, duration) in machine.Recipes)
{
    // Single throws unless the recipe has exactly one input, and the next line does the same for
    // outputs.
    var input = recipe.Inputs.Single();
    var output = recipe.Outputs.Single();
    Console.WriteLine($"    {recipe.Id}: {input.Quantity} {input.Product} -> {output.Quantity} {output.Product}, {duration.Seconds} s");
}

// A new AssetsDb's loader starts with no assets, so anything the two lookups below find comes from
// the mod after Initialize, as IconTests checks.
var assetsDb = new AssetsDb();
var sprite = assetsDb.GetSharedSprite(machine.CustomIconPath);
Console.WriteLine("Icon sprite: " + (sprite == null ? "not found" : $"{sprite.name} {sprite.rect.width} x {sprite.rect.height}"));
var texture = assetsDb.GetSharedTexture(machine.CustomIconPath);
Console.WriteLine("Icon texture: " + (texture == null ? "not found" : $"{texture.name} {texture.width} x {texture.height}"));

mod.Dispose();
