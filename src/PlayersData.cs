/*
 * Saved list of player profiles plus the current profile's name, with linear lookups by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class PlayersData
    {
        [Space]
        [SerializeField]
        private List<PlayerData> players;

        [Space]
        [SerializeField]
        private string currentProfileName;

        #region accessors

        public List<PlayerData> Players { get => players; set => players = value; }
        public string CurrentProfileName { get => currentProfileName; set => currentProfileName = value; }

        #endregion

        /// <summary>
        /// Returns the first profile whose name matches exactly, or null when none does. With
        /// duplicate names, the later profiles are never returned.
        /// </summary>
        public PlayerData GetPlayerData(string name)
        {
            for(int i = 0; i < Players.Count; i++)            
                if (Players[i].Name == name)
                    return Players[i];

            return null;
        }

        /// <summary>
        /// Uses the same exact, case-sensitive match as GetPlayerData, reduced to a yes or no.
        /// </summary>
        public bool HasPlayerWithName(string name)
        {
            for (int i = 0; i < Players.Count; i++)
                if (Players[i].Name == name)
                    return true;

            return false;
        }
    }
}
