/*
 * Defines the build and upkeep cost templates for the two crusher sizes through the game's chained
 * cost builder.
 */
using Mafi;
using Mafi.Core.Prototypes;
using Mafi.Collections;
using P = Mafi.Core.Products;
using Mafi.Core.Entities;
using Mafi.Core.Entities.Static;
using Mafi.Core.Products;
using Mafi.Base;

namespace CustomCrusher
{
    // ──────────────────────────────────────────────
    // Costs – Entity construction & maintenance costs
    // ──────────────────────────────────────────────
    public static class CustomIds
    {
        public static class Costs
        {
            /// <summary>
            /// Expression-bodied property, so each read builds a fresh template: CP2(20), 2 workers
            /// and MaintenanceT1 of 2 here, and CP3(120), 6 workers and 56 for the large one below.
            /// </summary>
            public static EntityCostsTpl CustomCrusher => Mafi.Base.Costs.Build
                .CP2(20)
                .Workers(2)
                .MaintenanceT1((Fix32)2);

            public static EntityCostsTpl CustomCrusherLarge => Mafi.Base.Costs.Build
                .CP3(120)
                .Workers(6)
                .MaintenanceT1((Fix32)56);
        }
    }
}
