/*
 * Stores and fetches game scores as AVObjects in the AVOSCloud class named by leaderBoard.
 * LoadTopRanks queries the highest scores and wraps each result in Score, whose properties read
 * fields and fall back to defaults when a field is absent. PostScore saves a new object holding a
 * score and an info value. Both methods report through task continuations: LoadTopRanks through
 * its callback, PostScore only through the log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AVOSCloud;
using UnityEngine;

namespace BrideRia
{
    public class LeaderBoard : MonoBehaviour {
        public string leaderBoard;

        public void LoadTopRanks(Action<List<Score>> done)
        {
            // Sorted by the score field, highest first, and capped at 50 results.
            AVQuery<AVObject> query = new AVQuery<AVObject>(leaderBoard)
                                      .OrderByDescending("score")
                                      .Limit(50);
            query.FindAsync().ContinueWith(t =>
            {
                // On failure done receives null. On success it receives a list, which may be
                // empty.
                if (t.IsFaulted)
                {
                    Debug.LogException(t.Exception);
                    done(null);
                }
                else
                {
                    Debug.Log(t.Result);
                    done(createScoreFromAVObjects(t.Result));
                }
            });
        }

        private List<Score> createScoreFromAVObjects(IEnumerable avobjs)
        {
            List<Score> result = new List<Score>();
            // Each element is cast to AVObject.
            foreach (AVObject avObj in avobjs)
            {
                Score score = new Score(avObj);
                result.Add(score);
            }
            return result;
        }

        public void PostScore(long score, object info)
        {
            // Every call creates a new object, so earlier scores from the same player are not
            // replaced.
            AVObject avo = new AVObject(leaderBoard);
            avo["score"] = score;
            avo["info"] = info;
            // The outcome is only logged, because this method has no callback.
            avo.SaveAsync().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    Debug.LogException(t.Exception);
                }
                else
                {
                    Debug.Log("succ");
                }
            });
        }

        /// <summary>
        /// A read-only view over one AVObject. Missing fields give 0 for rank and score, an empty
        /// string for username and null for info. rank reads a stored "rank" field, not the
        /// position in the query result. username reads "playerName".
        /// </summary>
        public class Score
        {
            AVObject _avobj;
            public Score(AVObject obj)
            {
                this._avobj = obj;
            }
            public int rank
            {
                get
                {
                    int val;
                    if (_avobj.TryGetValue<int>("rank", out val))
                    {
                        return val;
                    }
                    return 0;
                }
            }

            public long score
            {
                get
                {
                    long val;
                    if (_avobj.TryGetValue<long>("score", out val))
                    {
                        return val;
                    }
                    return 0;
                }
            }

            public string username
            {
                get
                {
                    string val;
                    if (_avobj.TryGetValue<string>("playerName", out val))
                    {
                        return val;
                    }
                    return string.Empty;
                }
            }

            public string info
            {
                get
                {
                    string val;
                    if (_avobj.TryGetValue<string>("info", out val))
                    {
                        return val;
                    }
                    return null;
                }
            }

            public override string ToString()
            {
                // For an object with score 120 and no rank or playerName fields, this prints
                // "[0||120]".
                return string.Format("[{0}|{1}|{2}]", rank, username, score);
            }
        }
    }
}
