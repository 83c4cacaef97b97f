/*
 * Builds the option list for AMITSE setup settings. Create fills the list only for
 * FullScreenLOGOShow; other types leave the collection untouched. CreateEnabledDisabled ignores a
 * null collection, clears any existing items, and then adds Disabled (Value 0) and Enabled (Value
 * 1) in that order, so each item's index equals its stored value.
 */
namespace Norrano.Bios.SetupControlEnvironment.GlobalVariables.SetupOptions
{
    public static class AMITSESetupOptionItemGenerator
    {

        public static void Create(AMITSESetupOptionItemTypes optionType, ref SetupOptionItemCollection pNewSetupOptionItems)
        {

            switch (optionType)
            {
                case AMITSESetupOptionItemTypes.FullScreenLOGOShow:
                    CreateEnabledDisabled(ref pNewSetupOptionItems);
                    break;
                default:
                    break;
            }
        }

        public static void CreateEnabledDisabled(ref SetupOptionItemCollection pNewSetupOptionItems)
        {
            if (pNewSetupOptionItems == null)
            {
                return;
            }

            if (pNewSetupOptionItems.Count > 0)
            {
                pNewSetupOptionItems.Clear();
            }

            var setupOptionItem_Disabled = new SetupOptionItem();
            {
                setupOptionItem_Disabled.Name = "Disabled";
                setupOptionItem_Disabled.DisplayName = "Disabled";
                setupOptionItem_Disabled.Value = 0;

            }

            var setupOptionItem_Enabled = new SetupOptionItem();
            {
                setupOptionItem_Enabled.Name = "Enabled";
                setupOptionItem_Enabled.DisplayName = "Enabled";
                setupOptionItem_Enabled.Value = 1;
            }

            pNewSetupOptionItems.Add(setupOptionItem_Disabled);
            pNewSetupOptionItems.Add(setupOptionItem_Enabled);
        }
    }
}
