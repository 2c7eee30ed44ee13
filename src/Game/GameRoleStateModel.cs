using System.Collections.Generic;
using TabTale;

namespace Game
{
    /// <summary>A role's saved looks: its name and the indexes chosen in the shaping and hair scenes.</summary>
    public class GameRoleDB
    {
        public string name;
        public int skincolor;
        public int facesize;
        public int eyesize;
        public int mouthsize;
        public int nosesie;
        public int eyebrow;
        public int eyeball;
        public int hairColorIndex;
    }

    public class GameRoleStateData : IStateData
    {
        public Dictionary<string, GameRoleDB> roles = new Dictionary<string, GameRoleDB>();

        public IStateData Clone()
        {
            return new GameRoleStateData { roles = new Dictionary<string, GameRoleDB>(roles) };
        }
    }

    /// <summary>The roles' saved records (bound globally); GameGlobalData.SaveRoleInfos saves them.</summary>
    public class GameRoleStateModel : StateModel<GameRoleStateData>
    {
        /// <summary>The player's role (the files never switch it).</summary>
        public GameRoleDB selectRoleDB
        {
            get { return GetRoleDB(GameRoleID.Ava); }
        }

        /// <summary>The record of a role, made with default values (named after the role) on first ask.</summary>
        public GameRoleDB GetRoleDB(GameRoleID id)
        {
            GameRoleDB db;
            if (!_data.roles.TryGetValue(id.ToString(), out db))
            {
                db = new GameRoleDB { name = id.ToString() };
                _data.roles[id.ToString()] = db;
            }
            return db;
        }
    }
}
