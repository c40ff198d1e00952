/*
 * Fills a cooldown placeholder in the descriptions of the twelve healer armor pieces with the
 * configured equip cooldown. Register subscribes Setup to the localizer's completion event at most
 * once. Setup adds the placeholders only on its first run, so later completions add nothing. The
 * value comes from SetEquipCooldown.CE_Seconds and shows at most one decimal, so 30 reads "30" and
 * 7.5 reads "7.5".
 */
namespace Vikings_Magic
{
    internal static class HealerArmorEquipCooldownTooltip
    {
        private static readonly string[] DescriptionTokens =
        {
            "item_QUARORO_bforest_healer_helmet_description",
            "item_QUARORO_bforest_healer_chest_description",
            "item_QUARORO_bforest_healer_legs_description",
            "item_QUARORO_bforest_healer_cape_description",
            "item_QUARORO_mountain_healer_helmet_description",
            "item_QUARORO_mountain_healer_chest_description",
            "item_QUARORO_mountain_healer_legs_description",
            "item_QUARORO_mountain_healer_cape_description",
            "item_QUARORO_mistlands_healer_helmet_description",
            "item_QUARORO_mistlands_healer_chest_description",
            "item_QUARORO_mistlands_healer_legs_description",
            "item_QUARORO_mistlands_healer_cape_description"
        };

        private static bool _handlerRegistered;
        private static bool _placeholdersRegistered;

        internal static void Register()
        {
            if (_handlerRegistered) return;
            _handlerRegistered = true;
            LocalizationManager.Localizer.OnLocalizationComplete += Setup;
        }

        private static void Setup()
        {
            if (_placeholdersRegistered) return;
            _placeholdersRegistered = true;

            for (int i = 0; i < DescriptionTokens.Length; i++)
            {
                LocalizationManager.Localizer.AddPlaceholder<float>(
                    DescriptionTokens[i],
                    "cooldown",
                    SetEquipCooldown.CE_Seconds!,
                    static value => value.ToString("0.#"));
            }
        }
    }
}
