// Stand-in for the host game's prototypes: the proto database, the registrator and builders that
// fill it, machines, recipes, costs and the base game's IDs. It keeps what the mod sets, and no more.
using System.Collections.Generic;
using Mafi.Core;
using Mafi.Core.Entities;
using Mafi.Core.Entities.Animations;
using Mafi.Core.Entities.Static;
using Mafi.Core.Factory.Machines;
using Mafi.Core.Factory.Recipes;
using Mafi.Core.Products;

namespace Mafi.Core.Prototypes
{
    public abstract class ProtoId
    {
        public string Value { get; }

        protected ProtoId(string value)
        {
            Value = value;
        }

        public override string ToString() => Value;
    }

    public abstract class Proto
    {
        public ProtoId Id { get; }

        protected Proto(ProtoId id)
        {
            Id = id;
        }
    }

    public sealed class ProtosDb
    {
        private readonly Dictionary<string, Proto> m_protos = new Dictionary<string, Proto>();

        /// <summary>
        /// Throws when a proto with the same ID is already registered.
        /// </summary>
        internal void Add(Proto proto)
        {
            m_protos.Add(proto.Id.Value, proto);
        }

        public T Get<T>(string id) where T : Proto => (T)m_protos[id];
    }

    public sealed class ProtoRegistrator
    {
        public MachineProtoBuilder MachineProtoBuilder { get; }

        public RecipeProtoBuilder RecipeProtoBuilder { get; }

        public ProtoRegistrator(ProtosDb protosDb)
        {
            MachineProtoBuilder = new MachineProtoBuilder(protosDb);
            RecipeProtoBuilder = new RecipeProtoBuilder(protosDb);
        }
    }
}

namespace Mafi.Core.Factory.Machines
{
    using Mafi.Core.Prototypes;

    public sealed class MachineProto : Proto
    {
        public sealed class ID : ProtoId
        {
            public ID(string value) : base(value)
            {
            }
        }

        public string Name { get; }
        public string Description { get; internal set; } = "";
        public EntityCostsTpl Costs { get; internal set; }
        public Electricity ElectricityConsumption { get; internal set; }
        public ToolbarCategoryProto.ID[] Categories { get; internal set; } = [];
        public List<ToolbarCategoryProto.ID> CategoriesNotUnlockedByThis { get; } = new List<ToolbarCategoryProto.ID>();
        public string[] Layout { get; internal set; } = [];
        public string PrefabPath { get; internal set; } = "";
        public string CustomIconPath { get; internal set; } = "";
        public AnimationParams AnimationParams { get; internal set; }
        public string MachineSoundPath { get; internal set; } = "";
        public bool SemiInstancedRendering { get; internal set; }
        public List<(RecipeProto Recipe, Duration Duration)> Recipes { get; } = new List<(RecipeProto, Duration)>();

        internal MachineProto(ID id, string name) : base(id)
        {
            Name = name;
        }
    }

    public sealed class MachineProtoBuilder
    {
        private readonly ProtosDb m_protosDb;

        internal MachineProtoBuilder(ProtosDb protosDb)
        {
            m_protosDb = protosDb;
        }

        public State Start(string name, MachineProto.ID id, string comment) => new State(m_protosDb, new MachineProto(id, name));

        public sealed class State
        {
            private readonly ProtosDb m_protosDb;
            private readonly MachineProto m_proto;

            internal State(ProtosDb protosDb, MachineProto proto)
            {
                m_protosDb = protosDb;
                m_proto = proto;
            }

            public State Description(string description, string comment)
            {
                m_proto.Description = description;
                return this;
            }

            public State SetCost(EntityCostsTpl costs)
            {
                m_proto.Costs = costs;
                return this;
            }

            public State SetElectricityConsumption(Electricity electricity)
            {
                m_proto.ElectricityConsumption = electricity;
                return this;
            }

            public State SetCategories(params ToolbarCategoryProto.ID[] categories)
            {
                m_proto.Categories = categories;
                return this;
            }

            public State AddCategoriesNotUnlockedByThis(params ToolbarCategoryProto.ID[] categories)
            {
                m_proto.CategoriesNotUnlockedByThis.AddRange(categories);
                return this;
            }

            public State SetLayout(params string[] layout)
            {
                m_proto.Layout = layout;
                return this;
            }

            public State SetPrefabPath(string prefabPath)
            {
                m_proto.PrefabPath = prefabPath;
                return this;
            }

            public State SetCustomIconPath(string iconPath)
            {
                m_proto.CustomIconPath = iconPath;
                return this;
            }

            public State SetAnimationParams(AnimationParams animationParams)
            {
                m_proto.AnimationParams = animationParams;
                return this;
            }

            public State SetMachineSound(string soundPath)
            {
                m_proto.MachineSoundPath = soundPath;
                return this;
            }

            public State EnableSemiInstancedRendering()
            {
                m_proto.SemiInstancedRendering = true;
                return this;
            }

            public MachineProto BuildAndAdd()
            {
                m_protosDb.Add(m_proto);
                return m_proto;
            }
        }
    }
}

namespace Mafi.Core.Factory.Recipes
{
    using Mafi.Core.Prototypes;

    public sealed class RecipeProto : Proto
    {
        public sealed class ID : ProtoId
        {
            public ID(string value) : base(value)
            {
            }
        }

        public List<(int Quantity, ProductProto.ID Product)> Inputs { get; } = new List<(int, ProductProto.ID)>();
        public List<(int Quantity, ProductProto.ID Product)> Outputs { get; } = new List<(int, ProductProto.ID)>();

        internal RecipeProto(ID id) : base(id)
        {
        }

        public void BindTo(MachineProto machine, Duration duration)
        {
            machine.Recipes.Add((this, duration));
        }
    }

    public sealed class RecipeProtoBuilder
    {
        private readonly ProtosDb m_protosDb;

        internal RecipeProtoBuilder(ProtosDb protosDb)
        {
            m_protosDb = protosDb;
        }

        public State Start(RecipeProto.ID id) => new State(m_protosDb, new RecipeProto(id));

        public sealed class State
        {
            private readonly ProtosDb m_protosDb;
            private readonly RecipeProto m_proto;

            internal State(ProtosDb protosDb, RecipeProto proto)
            {
                m_protosDb = protosDb;
                m_proto = proto;
            }

            public State AddInput(int quantity, ProductProto.ID product)
            {
                m_proto.Inputs.Add((quantity, product));
                return this;
            }

            public State AddOutput(int quantity, ProductProto.ID product)
            {
                m_proto.Outputs.Add((quantity, product));
                return this;
            }

            public RecipeProto BuildAndAdd()
            {
                m_protosDb.Add(m_proto);
                return m_proto;
            }
        }
    }
}

namespace Mafi.Core.Products
{
    using Mafi.Core.Prototypes;

    public static class ProductProto
    {
        public sealed class ID : ProtoId
        {
            public ID(string value) : base(value)
            {
            }
        }
    }
}

namespace Mafi.Core
{
    using Mafi.Core.Prototypes;

    public static class ToolbarCategoryProto
    {
        public sealed class ID : ProtoId
        {
            public ID(string value) : base(value)
            {
            }
        }
    }
}

namespace Mafi.Core.Entities
{
    public readonly struct EntityCostsTpl
    {
        public int Tier { get; }
        public int Amount { get; }
        public int Workers { get; }
        public Fix32 Maintenance { get; }

        private EntityCostsTpl(int tier, int amount, int workers, Fix32 maintenance)
        {
            Tier = tier;
            Amount = amount;
            Workers = workers;
            Maintenance = maintenance;
        }

        public sealed class Builder
        {
            private readonly int m_tier;
            private readonly int m_amount;
            private int m_workers;

            internal Builder(int tier, int amount)
            {
                m_tier = tier;
                m_amount = amount;
            }

            public Builder Workers(int workers)
            {
                m_workers = workers;
                return this;
            }

            public EntityCostsTpl MaintenanceT1(Fix32 maintenance) => new EntityCostsTpl(m_tier, m_amount, m_workers, maintenance);
        }
    }
}

namespace Mafi.Core.Entities.Static
{
    public readonly struct Electricity
    {
        public int Kw { get; }

        public Electricity(int kw)
        {
            Kw = kw;
        }

        public override string ToString() => Kw + " kW";
    }
}

namespace Mafi.Core.Entities.Animations
{
    public readonly struct AnimationParams
    {
        public static AnimationParams Loop() => default;
    }
}

namespace Mafi.Base
{
    public static class Costs
    {
        public static class Build
        {
            public static EntityCostsTpl.Builder CP2(int amount) => new EntityCostsTpl.Builder(2, amount);

            public static EntityCostsTpl.Builder CP3(int amount) => new EntityCostsTpl.Builder(3, amount);
        }
    }

    public static class Ids
    {
        public static class Products
        {
            public static readonly ProductProto.ID IronOre = new ProductProto.ID("IronOre");
            public static readonly ProductProto.ID IronOreCrushed = new ProductProto.ID("IronOreCrushed");
            public static readonly ProductProto.ID CopperOre = new ProductProto.ID("CopperOre");
            public static readonly ProductProto.ID CopperOreCrushed = new ProductProto.ID("CopperOreCrushed");
            public static readonly ProductProto.ID Slag = new ProductProto.ID("Slag");
            public static readonly ProductProto.ID SlagCrushed = new ProductProto.ID("SlagCrushed");
            public static readonly ProductProto.ID Rock = new ProductProto.ID("Rock");
            public static readonly ProductProto.ID Gravel = new ProductProto.ID("Gravel");
            public static readonly ProductProto.ID ManufacturedSand = new ProductProto.ID("ManufacturedSand");
            public static readonly ProductProto.ID Quartz = new ProductProto.ID("Quartz");
            public static readonly ProductProto.ID QuartzCrushed = new ProductProto.ID("QuartzCrushed");
            public static readonly ProductProto.ID Sand = new ProductProto.ID("Sand");
            public static readonly ProductProto.ID UraniumOre = new ProductProto.ID("UraniumOre");
            public static readonly ProductProto.ID UraniumOreCrushed = new ProductProto.ID("UraniumOreCrushed");
            public static readonly ProductProto.ID GoldOre = new ProductProto.ID("GoldOre");
            public static readonly ProductProto.ID GoldOreCrushed = new ProductProto.ID("GoldOreCrushed");
            public static readonly ProductProto.ID GoldOrePowder = new ProductProto.ID("GoldOrePowder");
            public static readonly ProductProto.ID Bauxite = new ProductProto.ID("Bauxite");
            public static readonly ProductProto.ID BauxitePowder = new ProductProto.ID("BauxitePowder");
            public static readonly ProductProto.ID TitaniumOre = new ProductProto.ID("TitaniumOre");
            public static readonly ProductProto.ID TitaniumOreCrushed = new ProductProto.ID("TitaniumOreCrushed");
        }

        public static class ToolbarCategories
        {
            public static readonly ToolbarCategoryProto.ID Production_General = new ToolbarCategoryProto.ID("Production_General");
            public static readonly ToolbarCategoryProto.ID Smelting_Iron = new ToolbarCategoryProto.ID("Smelting_Iron");
            public static readonly ToolbarCategoryProto.ID Smelting_Copper = new ToolbarCategoryProto.ID("Smelting_Copper");
            public static readonly ToolbarCategoryProto.ID Smelting_Silicon = new ToolbarCategoryProto.ID("Smelting_Silicon");
            public static readonly ToolbarCategoryProto.ID Smelting_Gold = new ToolbarCategoryProto.ID("Smelting_Gold");
            public static readonly ToolbarCategoryProto.ID Smelting_Aluminum = new ToolbarCategoryProto.ID("Smelting_Aluminum");
            public static readonly ToolbarCategoryProto.ID Smelting_Titanium = new ToolbarCategoryProto.ID("Smelting_Titanium");
            public static readonly ToolbarCategoryProto.ID Power_Nuclear = new ToolbarCategoryProto.ID("Power_Nuclear");
        }
    }
}
