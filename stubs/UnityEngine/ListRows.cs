// Stand-in for the Unity engine (UnityEngine): the row component that a list's row prefab carries (see Placeholders).
using System;
using System.Collections.Generic;

namespace UnityEngine.Internal
{
    /// <summary>
    /// A list asks its row prefab for the rows' base class (UIListItemComponent), so a blank placeholder can't tell
    /// which row class the inspector's prefab held: these lists name it, by "Screen.listField.prefabField".
    /// </summary>
    internal static class ListRows
    {
        static readonly Dictionary<string, string> rows = new Dictionary<string, string>
        {
            ["UIDoublePlay.friendList.itemPrefab"] = "UIDoublePlayItem",
            ["UIDoublelayBattleInviteList.inviteList.itemPrefab"] = "UIDoublelayBattleInviteListItem",
        };

        /// <summary>The row component of the prefab in field of the list placeholder list; null when none is known.</summary>
        internal static Type Of(GameObject list, string field)
        {
            Transform up = list.tf.parentT;
            if (up == null) return null;
            foreach (Component c in up.go.components)
                if (rows.TryGetValue(c.GetType().Name + "." + list.name + "." + field, out string row))
                    return Placeholders.GameType(row);
            return null;
        }
    }
}
