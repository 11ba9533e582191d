// Stand-in for the Unity engine (UnityEngine): what the missing prefabs hold beyond blank placeholders (see Placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine.Internal
{
    /// <summary>
    /// Two things a blank placeholder can't tell from the scripts: the element count of inspector arrays whose
    /// prefab held other than one (the screens walk them with a fixed count, e.g. a role's three wear slots or an
    /// effect's steps), and the row component of a list's row prefab (the list asks for the rows' base class).
    /// Any other empty array of objects gets one element, of plain [Serializable] entries none, and any other
    /// prefab only the component its name gives.
    /// </summary>
    internal static class PrefabLayout
    {
        /// <summary>
        /// The array field -> its element count, by "Class.field" (the component holding it) or "Screen.holder.field"
        /// (a blank component named holder under the screen that names it).
        /// </summary>
        static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
        {
            ["UIEquip.woreSpaces"] = 3,
            ["UIMainGame.equipList"] = 3,
            // The round's icons of the three worn pieces.
            ["EquipIConUI.m_objEquipICon"] = 3, ["EquipIConUI.m_objLevel"] = 3, ["EquipIConUI.m_spriteICon"] = 3,
            ["EquipIConUI.m_spriteFrame"] = 3, ["EquipIConUI.m_spriteLevelFrame"] = 3, ["EquipIConUI.m_labLevel"] = 3,
            // The strengthening's magic circle, then its two success effects.
            ["UIUpgradeEquip.baseEffect.effects"] = 3,
        };

        /// <summary>"Screen.listField.prefabField" (the screen, its list, the list's prefab field) -> the component the prefab carries.</summary>
        static readonly Dictionary<string, string> prefabComponents = new Dictionary<string, string>
        {
            ["UIEquip.rolePageList.itemPrefab"] = "UIEquipRoleListItem",
            ["UIEquip.equipPageList.itemPrefab"] = "UIEquipListItem",
            ["UIEquipViewList.viewList.itemPrefab"] = "UIEquipViewListItem",
            ["UIEquipSelection.pageList.itemPrefab"] = "UIEquipSelectionItem",
            ["UIEquipExchange.list.itemPrefab"] = "UIEquipWearSpaceItem",
            ["UILuckyBag.list.itemPrefab"] = "UILuckyBagItem",
        };

        /// <summary>The element count of the array in field f of c; null when none is known.</summary>
        internal static int? ArraySize(Component c, string field)
        {
            if (arraySizes.TryGetValue(c.GetType().Name + "." + field, out int n)) return n;
            string key = Holder(c.go, field, arraySizes.ContainsKey);
            return key == null ? null : arraySizes[key];
        }

        /// <summary>The component of the prefab in field of the placeholder holder, by the screen above holder that names it; null when none is known.</summary>
        internal static Type PrefabComponent(GameObject holder, string field)
        {
            string key = Holder(holder, field, prefabComponents.ContainsKey);
            return key == null ? null : Placeholders.GameType(prefabComponents[key]);
        }

        static string Holder(GameObject holder, string field, Func<string, bool> known)
        {
            Transform up = holder.tf.parentT;
            if (up == null) return null;
            foreach (Component c in up.go.components)
            {
                string key = c.GetType().Name + "." + holder.name + "." + field;
                if (known(key)) return key;
            }
            return null;
        }
    }
}
