/*
 * Keeps a table for reinforcement-learning control. It maps a state index and one of nine actions
 * to Q(s, a), and each state to V(s). Missing entries are filled lazily with the state's H().
 * GetAction picks the highest Q for a state. The Q setter records a new value and adjusts V(s) so
 * it tracks the largest Q(s, ·).
 */
using System;
using System.Collections;
using System.Linq;

namespace Cursed.input.ai.rl
{
    public class QTable
    {
        /// <summary>
        /// Q(s, a) would be qvalues[s * 9 + (int)a]
        /// </summary>
        Hashtable qvalues;

        /// <summary>
        /// V(s) would be values[s]
        /// </summary>
        Hashtable values;

        public QTable()
        {
            qvalues = new Hashtable();
            values = new Hashtable();
        }

        public Action GetAction(State state)
        {
            // Scanning starts at a random action and replaces only on a strictly greater value, so
            // ties resolve randomly. Example: if all nine are equal, the random start is returned.
            Action best = (Action)CursedGame.Random.Next(9);
            float bestValue = this[state, best];
            for(int i = 1; i < 9; i ++)
            {
                // Visits the other eight actions cyclically from the start, e.g. start 7 goes on
                // to 8, 0, 1, ..., 6.
                Action current = (Action)(((int)best + i) % 9);
                float currentValue = this[state, current];
                if (currentValue > bestValue)
                {
                    bestValue = currentValue;
                    best = current;
                }
            }
            return best;
        }

        public float this[State state]
        {
            get
            {
                int index = state.Index;
                if (values.ContainsKey(index))
                {
                    return (float)values[index];
                }
                else
                    return (float)(values[index] = state.H());
            }
        }

        public float this[State state, Action action]
        {
            get
            {
                int index = state.Index;
                // Nine consecutive keys per state. Example: state index 4, action 2 gives key 38.
                int actionOffset = index * 9 + (int)action;
                if (qvalues.ContainsKey(actionOffset))
                {
                    return (float)qvalues[actionOffset];
                }
                else
                    return (float)(qvalues[actionOffset] = state.H());
            }
            set
            {
                lock (this)
                {
                    int index = state.Index;
                    int actionOffset = index * 9 + (int)action;
                    float q;
                    if (qvalues.ContainsKey(actionOffset))
                    {
                        q = (float)qvalues[actionOffset];
                    }
                    else
                    {
                        // A missing old Q is treated as H() here; the new value is stored below
                        // either way.
                        q = state.H();
                    }
                    float v;
                    if (values.ContainsKey(index))
                    {
                        v = (float)values[index];
                    }
                    else
                    {
                        v = state.H();
                        // Stored so later reads agree with the value used here.
                        values[index] = v;
                    }
                    // Update Q table
                    qvalues[actionOffset] = value;

                    // update value table
                    if (value > v)
                        values[index] = value;
                    else
                    {
                        // The changed action held the maximum and did not rise, so V is
                        // recomputed. Example: V = 5 from Q(s,3) = 5; setting Q(s,3) = 2 rescans
                        // all nine, including the new 2, filling missing entries with H().
                        // Otherwise V stays.
                        if (q >= v)
                        {
                            v = value;
                            for (int i = 0; i < 9; i++)
                            {
                                int offset = index * 9 + i;
                                float va;
                                if (qvalues.ContainsKey(offset))
                                    va = (float)qvalues[offset];
                                else
                                    qvalues[offset] = va = state.H();
                                v = Math.Max(v, va);
                            }
                            values[index] = v;
                        }
                    }
                }
            }
        }
    }    
}
