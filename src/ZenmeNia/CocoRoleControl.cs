using System.Collections.Generic;
using UnityEngine;
using Game;

namespace ZenmeNia
{
    /// <summary>Makes roles and keeps the current one (bound globally; scenes inject it as roleControl).</summary>
    public class CocoRoleControl
    {
        [Inject]
        public GameGlobalData gameGlobalData { get; set; }
        [Inject]
        public CocoDressStateModel dressStateModel { get; set; }
        [Inject]
        public ShapingRoleData shapingRoleData { get; set; }

        public CocoRoleEntity CurRole { get; set; }

        /// <summary>Makes the current role, wearing the player's outfit and role values.</summary>
        public CocoRoleEntity CreateRole(string configId)
        {
            CurRole = CreateTempRole(configId, "Role");
            return CurRole;
        }

        /// <summary>
        /// Makes a role named name under parent. With wearCurrent it wears the player's saved outfit
        /// (the config's default outfit while none is saved) and saved role values; without, the
        /// config's default outfit and default values.
        /// </summary>
        public CocoRoleEntity CreateTempRole(string configId, string name, Transform parent = null, bool wearCurrent = true)
        {
            CocoRoleEntity role = CocoRoleEntity.Create(name, parent);
            string[] outfit;
            CocoDressCatalog.RoleOutfits.TryGetValue(configId, out outfit);
            IEnumerable<string> items = wearCurrent && dressStateModel.DressItems.Count > 0 ? dressStateModel.DressItems : (IEnumerable<string>)outfit ?? new string[0];
            foreach (string id in items)
                role.Dress.AddDressItem(id);
            if (wearCurrent)
            {
                shapingRoleData.SetRoleData(role, gameGlobalData.curRoleInfos);
                MakeupRoleControl.DealRoleMakeup(role);
            }
            return role;
        }
    }
}
