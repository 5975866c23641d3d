/*
 * Runs a shared controller that steers demons with tabular Q-learning over a tile grid built from
 * druid, familiar and demon positions. act lazily builds a reward grid from the level tiles. For
 * each demon that has seen the druid, it posts a batch of rollouts to a task queue and at once
 * moves the demon along the current Q policy. The queue calls RunTrajectoryTask, which runs
 * depth-limited epsilon-greedy rollouts and backs Q values up from the deepest step outward. The Q
 * table, visit counts and reward grid are shared by act and the queued rollouts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Cursed.gob;
using Cursed.gob.tile;
using Cursed.gob.mob;
using Cursed.gob.mob.kob;
using Cursed.geom;
using Microsoft.Xna.Framework;

namespace Cursed.input.ai.rl
{
    /// <summary>
    /// One queued work item: Count rollouts, each at most Depth steps deep, all starting from
    /// InitialState.
    /// </summary>
    public class ARTDPTrajectoryHead
    {
        public State InitialState;
        public int Depth;
        public int Count;
    }

    public class MCTSDaemon : Controller
    {
        static public MCTSDaemon self = null;

        /// <summary>
        /// Creates the instance on first read and registers it with the running game. The
        /// constructor also stores itself in self, so a directly constructed daemon becomes the
        /// singleton as well.
        /// </summary>
        static public MCTSDaemon Self
        {
            get
            {
                if (self != null)
                    return self;
                else
                {
                    self = new MCTSDaemon(CursedGame.TheGame);
                    CursedGame.TheGame.AddController(self);
                    return self;
                }
            }
        }

        CursedGame game;

        TaskQueue<ARTDPTrajectoryHead> taskQueue;


        int minX, minY;
        float[,] rewards;

        QTable q;

        /// <summary>
        /// gamma discounts the next state's value in the Q backup. epsilon is the threshold below
        /// which a rollout step takes a random action.
        /// </summary>
        float gamma, epsilon;

        HashSet<Demon> demons;

        /// <summary>
        /// Maps a state's Index to how many rollout steps have started from it.
        /// </summary>
        System.Collections.Hashtable visits;

        public MCTSDaemon(CursedGame game)
        {
            self = this;

            demons = new HashSet<Demon>();

            this.game = game;

            q = new QTable();

            gamma = 0.9f;
            epsilon = 0.1f;

            visits = new System.Collections.Hashtable();

            rewards = null;

            taskQueue = new TaskQueue<ARTDPTrajectoryHead>();
            // Posted heads are passed to RunTrajectoryTask. The queue starts here, so rollouts can
            // run as soon as act posts work.
            taskQueue.ProcessTask += RunTrajectoryTask;
            taskQueue.MaxTasks = 100;
            taskQueue.Start();
        }

        public void AddDemon(Demon demon)
        {
            demons.Add(demon);
        }
        public void RemoveDemon(Demon demon)
        {
            demons.Remove(demon);
        }

        /// <summary>
        /// Finds the bounding box of all tile coordinates and keeps its minimum corner to map tiles
        /// to array indices. Every cell is set to -1. Each non-door wall becomes negative infinity,
        /// and so does the cell at y+1 if it lies inside the grid. Example: for tiles with x from
        /// -5 to 5, minX is -5, xRange is 11, and tile x 0 lands at index 5.
        /// </summary>
        public void UpdateRewards()
        {
            minX = int.MaxValue;
            minY = int.MaxValue;
            int maxX = -int.MaxValue, maxY = -int.MaxValue;

            foreach(Tile tile in game.Tiles)
            {	
                minX = Math.Min(minX, tile.TileInfo.X);
                minY = Math.Min(minY, tile.TileInfo.Y);
                maxX = Math.Max(maxX, tile.TileInfo.X);
                maxY = Math.Max(maxY, tile.TileInfo.Y);
            }
            int xRange = maxX - minX + 1, yRange = maxY - minY + 1;

            rewards = new float[xRange, yRange];
            for (int x = 0; x < rewards.GetLength(0); x++)
            {
                for (int y = 0; y < rewards.GetLength(1); y++)
                {
                    rewards[x, y] = -1;
                }
            }
            
            foreach(Tile tile in game.Tiles)
            {	
                int x = tile.TileInfo.X - minX, y = tile.TileInfo.Y - minY;
                if(tile is Wall && !(tile is Door))
                {
                    rewards[x, y] = float.NegativeInfinity;
                    if (y + 1 < rewards.GetLength(1))
                        rewards[x, y+1] = float.NegativeInfinity;
                }
            }
        }

        /// <summary>
        /// States carry the grid offset and the shared reward array; act runs UpdateRewards first
        /// when the array is null.
        /// </summary>
        public DruidHunterState State(Vector2 druid, Vector2 familiar, Vector2 demon)
        {
            return new DruidHunterState(minX, minY, rewards)
            {
                Druid = druid,
                Familiar = familiar,
                Demon = demon
            };
        }

        public Action GetAction(Vector2 druid, Vector2 familiar, Vector2 demon)
        {
            State state = State(druid, familiar, demon);
            return GetAction(state);
        }
        public Action GetAction(State state)
        {
            return q.GetAction(state);
        }

        public void RunTrajectoryTask( ARTDPTrajectoryHead head)
        {
            for (int i = 0; i < head.Count; i++)
                RunTrajectory(head.InitialState, head.Depth);
        }

        /// <summary>
        /// Stops at depth 0, or on a state already expanded more than 200 times, so each index is
        /// expanded at most 201 times. Q values are written after the recursive call returns, so
        /// deeper states are updated before the states that lead into them.
        /// </summary>
        public void RunTrajectory(State current, int depth)
        {
            if (depth == 0) return;

            int visitCount = 0;
            if (visits.ContainsKey(current.Index))
                visitCount = (int)visits[current.Index];
            if (visitCount > 200) return;
            visits[current.Index] = visitCount + 1;

            Action action;
            if (game.RandomFloat < epsilon)
                // explore action
                action = (Action)(game.RandomInt(9));
            else
                // follow q policy for action
                action = GetAction(current);
            float reward = current.R(action);
            State newState = current.Next(action);


            // keep descending unless the move is blocked
            if (!float.IsNegativeInfinity(reward))
                RunTrajectory(newState, depth - 1);

            // update q values
            for (Action a = Action.N; (int)a < 9; a++)
            {
                // Every action is backed up, not only the one taken. Each gets its reward plus
                // gamma times the next state's value. With R of -1 and a next value of -5, the
                // entry becomes -1 + 0.9 × -5 = -5.5.
                State aState = current.Next(a);
                q[current, a] = current.R(a) + gamma * q[aState];
            }
        }

        public override void act(GameTime time)
        {

            DirectionControlInfo control = new DirectionControlInfo();

            // Falls back to the druid's own location when there is no familiar.
            Vector2 familiar = game.DruidPlayer.GobInfo.Loc;
            if(game.DruidPlayer.Familiar != null)
                familiar = game.DruidPlayer.Familiar.GobInfo.Loc;

            // for demon
            foreach (Demon demon in demons)
            {
                // A demon that has not seen the druid player is told to stand still and gets no
                // rollouts.
                if (!demon.SeenMobs.Contains(game.DruidPlayer))
                {
                    control.Direction = Vector2.Zero;
                    demon.control(control);
                    continue;
                }

                // update the rewards for the tile positions store in our tile coordinate system
                if (rewards == null)
                    UpdateRewards();
                // create network state
                State state = this.State(game.DruidPlayer.GobInfo.Loc, familiar, Vector2.Zero);
                    state.Demon = demon.GobInfo.Loc;

                // queue artdp trajectories
                ARTDPTrajectoryHead head = new ARTDPTrajectoryHead();
                    // Each sighting posts 10 rollouts of up to 15 steps. The move below uses the Q
                    // values as they stand now, not the results of these rollouts.
                    head.InitialState = state;
                    head.Depth = 15;
                    head.Count = 10;
                    taskQueue.PostTask(head);

                    //immediately follow current q policy
                    Vector2 dir = state.updatePosition(Vector2.Zero, GetAction(state));
                    if (dir != Vector2.Zero)
                        dir.Normalize();
                    control.Direction = dir;
                    demon.control(control);
            }
        }

        /// <summary>
        /// Clearing self makes the next read of Self build and register a fresh daemon.
        /// </summary>
        public override void cleanup()
        {
            taskQueue.Stop();
            self = null;
        }
    }
}
