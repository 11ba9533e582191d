// Stand-in for the Unity engine (UnityEngine): what the missing prefabs hold beyond blank placeholders (see Placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine.Internal
{
    /// <summary>
    /// Two things a blank placeholder can't tell from the scripts: the element count of inspector arrays whose
    /// prefab held more than one (the screens walk them with a fixed count, e.g. a role's three wear slots), and
    /// the row component of a list's row prefab (the list asks for the rows' base class). Any other empty array
    /// gets one element, any other prefab only the component its name gives.
    /// </summary>
    internal static class PrefabLayout
    {
        /// <summary>"Class.field" of the component holding the array -> its element count.</summary>
        static readonly Dictionary<string, int> arraySizes = new Dictionary<string, int>
        {
            ["UIEquip.woreSpaces"] = 3,
            ["UIMainGame.equipList"] = 3,
        };

        /// <summary>"Class.listField.prefabField" (the screen, its list, the list's prefab field) -> the component the prefab carries.</summary>
        static readonly Dictionary<string, string> prefabComponents = new Dictionary<string, string>
        {
            ["UIEquip.rolePageList.itemPrefab"] = "UIEquipRoleListItem",
            ["UIEquip.equipPageList.itemPrefab"] = "UIEquipListItem",
            ["UIEquipViewList.viewList.itemPrefab"] = "UIEquipViewListItem",
            ["UIEquipSelection.pageList.itemPrefab"] = "UIEquipSelectionItem",
            ["UIEquipExchange.list.itemPrefab"] = "UIEquipWearSpaceItem",
            ["UILuckyBag.list.itemPrefab"] = "UILuckyBagItem",
        };

        internal static int ArraySize(Type owner, string field) => arraySizes.TryGetValue(owner.Name + "." + field, out int n) ? n : 1;

        /// <summary>The component of the prefab in field of the placeholder holder, by the screen above holder that names it; null when none is known.</summary>
        internal static Type PrefabComponent(GameObject holder, string field)
        {
            Transform up = holder.tf.parentT;
            if (up == null) return null;
            foreach (Component c in up.go.components)
                if (prefabComponents.TryGetValue(c.GetType().Name + "." + holder.name + "." + field, out string type)) return Placeholders.GameType(type);
            return null;
        }
    }
}
