/*
 * Loads a configured list of social-platform leaderboards one at a time after authentication,
 * caches the ones that load successfully by ID, and answers rank queries from that cache. OnStart
 * begins the sequence. StartLoadLeaderboard takes the next ID and LoadLeaderboard marks a load as
 * in flight. Update starts the next ID once the load callback clears that mark. Listeners on
 * actionOnLeaderboardChanged are called after each successful load.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace BrideRia
{
    public class GCManager : MonoBehaviour
    {
        public System.Action actionOnLeaderboardChanged;

        public List<string> leaderboardIDs;
        public Dictionary<string, UnityEngine.SocialPlatforms.ILeaderboard> leaderboardDict;

        /// <summary>
        /// True while IDs remain to be requested, and cleared once the list is exhausted.
        /// </summary>
        private bool startLoadLeaderboard = false;
        /// <summary>
        /// Set while one LoadScores call is pending, so Update never starts a second one in
        /// parallel.
        /// </summary>
        private bool isLoadingLeaderboard = false;
        /// <summary>
        /// Index of the next ID to load. It only grows, so each ID is requested once per component
        /// lifetime.
        /// </summary>
        private int loadingIndex = 0;

        public override void OnStart()
        {
            leaderboardDict = new Dictionary<string, UnityEngine.SocialPlatforms.ILeaderboard>();
            Authenticate((result) =>
            {
                startLoadLeaderboard = true;
                StartLoadLeaderboard();
            });
        }

        private void StartLoadLeaderboard()
        {
            // Clearing the flag once every ID has been taken stops Update from calling back in
            // each frame.
            if (loadingIndex >= leaderboardIDs.Count)
            {
                startLoadLeaderboard = false;
                return;
            }

            // Post-increment: with IDs ["a","b"], the first call loads "a" and leaves loadingIndex
            // at 1.
            LoadLeaderboard(leaderboardIDs[loadingIndex++]);
        }

        public void LoadLeaderboard(string leaderboardID)
        {
            UnityEngine.SocialPlatforms.ILeaderboard leaderboard = null;
            leaderboard = UnityEngine.Social.CreateLeaderboard();
            leaderboard.id = leaderboardID;
            if (leaderboard != null)
            {
                isLoadingLeaderboard = true;
                leaderboard.LoadScores(((result) =>
                {
                    if (result)
                    {
                        // Only successful loads enter the cache, and a failed ID is not requested
                        // again.
                        leaderboardDict[leaderboardID] = leaderboard;
                        if (actionOnLeaderboardChanged != null)
                        {
                            actionOnLeaderboardChanged();
                        }
                    }
                    // Cleared on both success and failure, so Update moves on to the next ID
                    // either way.
                    isLoadingLeaderboard = false;
                    Debug.Log(string.Format("leaderboard loaded >>>>>>> {0}  ========= {1} --- {2}", result ? "[Success]" : "[Failed]", leaderboard.id, leaderboardID));
                }));
            }
        }

        public void ShowLeadboardUI()
        {
            Authenticate((result) =>
            {
                if (result)
                {
                    Social.ShowLeaderboardUI();
                }
            });
        }

        public int GetRank(string leadboardID)
        {
            ILeaderboard leaderboard = null;
            leaderboardDict.TryGetValue(leadboardID, out leaderboard);
            if (leaderboard != null)
            {
                return leaderboard.localUserScore.rank;
            }
            // -1 means the ID was never loaded successfully, or is not in the cache.
            return -1;
        }

        public void ReportScore(string leaderboardID, int score)
        {
        }

        private void Authenticate(System.Action<bool> done)
        {
            done(true);
        }

        public void Update()
        {
            // Update polls every frame and moves the sequence forward only between loads.
            if (startLoadLeaderboard && !isLoadingLeaderboard)
            {
                StartLoadLeaderboard();
            }
        }
    }
}
