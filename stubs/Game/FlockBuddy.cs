// Stand-in for the FlockBuddy library (not served here): boids that steer by weighted behaviours (seek,
// keep in circle, a direction, cohesion with and separation from a VIP), summed as a weighted average and
// integrated each update; a flock that steps them and keeps them in a cell space; a manager that makes them.
using System;
using System.Collections.Generic;
using System.Linq;
using CellSpacePartitionLib;
using FlockBuddy.Interfaces;
using FlockBuddy.SteeringBehaviors;
using GameTimer;
using Microsoft.Xna.Framework;

namespace FlockBuddy.Interfaces
{
    public interface IMover : IMovingEntity
    {
        float Radius { get; }
    }

    public interface IBoid : IMover
    {
        IBehavior AddBehavior(BehaviorType behaviorType, float weight);
        void Update(GameClock clock);
    }

    public interface IBehavior
    {
        float Weight { get; set; }

        /// <summary>The force this behaviour asks for now (before its weight).</summary>
        Vector2 GetSteering();
    }

    public interface IFlock
    {
        List<IBoid> Boids { get; }
        CellSpacePartition<IMover> CellSpace { get; set; }
        bool UseCellSpace { get; }
        Vector2 WorldSize { get; }
        void AddBoid(IBoid boid);
        void RemoveBoid(IBoid boid);
        void Update(GameClock clock);
        IBoid FindBoidAtPosition(Vector2 position, float radius);
        List<IBoid> FindBoidsAtPosition(Vector2 position, float radius);
    }
}

namespace FlockBuddy
{
    public enum BehaviorType
    {
        SEEK,
        KEEP_IN_CIRCLE,
    }

    /// <summary>How a boid adds up its behaviours: the weighted forces averaged over its behaviours.</summary>
    public enum SummingMethod
    {
        WEIGHTED_AVERAGE,
    }

    public class Boid : IBoid
    {
        readonly List<IBehavior> behaviors = new List<IBehavior>();

        public Boid(IFlock owner, Vector2 position, Vector2 heading, float speed, float radius)
        {
            Flock = owner;
            Position = position;
            Heading = heading;
            Speed = speed;
            Radius = radius;
        }

        public IFlock Flock { get; }
        public Vector2 Position { get; set; }
        public Vector2 Heading { get; set; }
        public float Speed { get; set; }
        public Vector2 Velocity => Heading * Speed;
        public float Radius { get; set; }
        public float Mass { get; set; } = 1f;
        public float MinSpeed { get; set; }
        public float MaxSpeed { get; set; }
        public float MaxForce { get; set; } = float.MaxValue;
        /// <summary>The share of its velocity the boid lets go each second.</summary>
        public float Laziness { get; set; }
        /// <summary>How far away a VIP may be for the guard behaviours to act.</summary>
        public float VipQueryRadius { get; set; } = float.MaxValue;

        public void AddBehavior(IBehavior behavior)
        {
            lock (behaviors)
            {
                behaviors.Add(behavior);
            }
        }

        public IBehavior AddBehavior(BehaviorType behaviorType, float weight)
        {
            IBehavior behavior = behaviorType == BehaviorType.SEEK ? new Seek(this) : new KeepInCircle(this);
            behavior.Weight = weight;
            AddBehavior(behavior);
            return behavior;
        }

        public void RemoveBehavior(IBehavior behavior)
        {
            lock (behaviors)
            {
                behaviors.Remove(behavior);
            }
        }

        public virtual void Update(GameClock clock)
        {
            IBehavior[] current;
            lock (behaviors)
            {
                current = behaviors.ToArray();
            }

            var force = Vector2.Zero;
            foreach (var behavior in current)
            {
                force += behavior.Weight * behavior.GetSteering();
            }
            if (current.Length > 0)
            {
                force /= current.Length;
            }
            if (force.Length() > MaxForce)
            {
                force = Vector2.Normalize(force) * MaxForce;
            }

            var dt = clock.TimeDelta;
            var velocity = (Velocity + force / Mass * dt) * (float)Math.Pow(1f - Laziness, dt);
            if (velocity != Vector2.Zero)
            {
                Heading = Vector2.Normalize(velocity);
            }
            Speed = MathHelper.Clamp(velocity.Length(), MinSpeed, MaxSpeed);
            Position += Heading * Speed * dt;
        }

        /// <summary>The force that turns the velocity toward the target at full speed.</summary>
        internal Vector2 SeekForce(Vector2 target)
        {
            var toTarget = target - Position;
            var desired = toTarget == Vector2.Zero ? Vector2.Zero : Vector2.Normalize(toTarget) * MaxSpeed;
            return desired - Velocity;
        }
    }

    public class Flock : IFlock
    {
        protected readonly object _listLock = new object();
        CellSpacePartition<IMover> cellSpace;

        public List<IBoid> Boids { get; } = new List<IBoid>();

        public Vector2 WorldSize { get; set; }

        public CellSpacePartition<IMover> CellSpace
        {
            get => cellSpace;
            set
            {
                lock (_listLock)
                {
                    cellSpace = value;
                    Boids.ForEach(x => cellSpace?.Add(x));
                }
            }
        }

        public bool UseCellSpace => CellSpace != null;

        /// <summary>The middle of the world: of the cell space where there is one.</summary>
        internal Vector2 Center => UseCellSpace ? CellSpace.CellSpace.Center : WorldSize / 2f;

        internal Vector2 Size => UseCellSpace ? CellSpace.CellSpace.Size : WorldSize;

        public void AddBoid(IBoid boid)
        {
            lock (_listLock)
            {
                Boids.Add(boid);
                CellSpace?.Add(boid);
            }
        }

        public void RemoveBoid(IBoid boid)
        {
            lock (_listLock)
            {
                Boids.Remove(boid);
                CellSpace?.Remove(boid);
            }
        }

        public virtual void Update(GameClock curTime)
        {
            lock (_listLock)
            {
                foreach (var boid in Boids)
                {
                    boid.Update(curTime);
                    CellSpace?.Update(boid);
                }
            }
        }

        /// <summary>The boid nearest the position within the radius, or null.</summary>
        public IBoid FindBoidAtPosition(Vector2 position, float radius) => UseCellSpace
            ? CellSpace.NearestNeighbor(position, radius) as IBoid
            : FindBoidsAtPosition(position, radius).OrderBy(x => Vector2.DistanceSquared(x.Position, position)).FirstOrDefault();

        public List<IBoid> FindBoidsAtPosition(Vector2 position, float radius)
        {
            lock (_listLock)
            {
                return Boids.Where(x => Vector2.DistanceSquared(x.Position, position) <= radius * radius).ToList();
            }
        }
    }

    public class FlockManager
    {
        readonly List<(BehaviorType type, float weight)> behaviors = new List<(BehaviorType, float)>();

        public FlockManager(IFlock flock) => Flock = flock;

        public IFlock Flock { get; }

        public float BoidMass { get; set; } = 1f;
        public float BoidRadius { get; set; }
        public float BoidWalkSpeed { get; set; }
        public float BoidMinSpeed { get; set; }
        public float BoidMaxSpeed { get; set; }
        public float BoidMaxForce { get; set; } = float.MaxValue;
        public float BoidLaziness { get; set; }
        public float BoidVipQueryRadius { get; set; } = float.MaxValue;
        // kept for the behaviours that turn boids or query neighbours, which this app does not use
        public float BoidMaxTurnRate { get; set; }
        public float BoidRetargetTime { get; set; }
        public float BoidNeighborQueryRadius { get; set; }
        public SummingMethod SummingMethod { get; set; }

        /// <summary>Gives every boid of the flock, now and later, this behaviour.</summary>
        public void AddBehavior(BehaviorType behaviorType, float weight)
        {
            behaviors.Add((behaviorType, weight));
            Flock.Boids.ToList().ForEach(x => x.AddBehavior(behaviorType, weight));
        }

        public virtual IBoid AddBoid(Vector2 position, Vector2 heading)
        {
            var boid = BoidFactory(position, heading);
            Flock.AddBoid(boid);
            return boid;
        }

        public virtual IBoid BoidFactory(Vector2 position, Vector2 heading)
        {
            var boid = new Boid(Flock, position, heading, BoidWalkSpeed, BoidRadius);
            InitializeBoid(boid);
            return boid;
        }

        public void InitializeBoid(Boid boid)
        {
            boid.Mass = BoidMass;
            boid.MinSpeed = BoidMinSpeed;
            boid.MaxSpeed = BoidMaxSpeed;
            boid.MaxForce = BoidMaxForce;
            boid.Laziness = BoidLaziness;
            boid.VipQueryRadius = BoidVipQueryRadius;
            behaviors.ForEach(x => boid.AddBehavior(x.type, x.weight));
        }

        public void Update(GameClock clock) => Flock.Update(clock);
    }
}

namespace FlockBuddy.SteeringBehaviors
{
    public abstract class BaseBehavior : IBehavior
    {
        protected BaseBehavior(IBoid owner) => Owner = (Boid)owner;

        protected Boid Owner { get; }

        public float Weight { get; set; } = 1f;

        public abstract Vector2 GetSteering();
    }

    /// <summary>Toward the target position at full speed.</summary>
    public class Seek : BaseBehavior
    {
        public Seek(IBoid owner) : base(owner)
        {
        }

        public Vector2 TargetPosition { get; set; }

        public override Vector2 GetSteering() => Owner.SeekForce(TargetPosition);
    }

    /// <summary>Along a fixed direction at full speed.</summary>
    public class Direction : BaseBehavior
    {
        public Direction(IBoid owner) : base(owner)
        {
        }

        public Vector2 SteeringDirection { get; set; }

        public override Vector2 GetSteering() => Owner.SeekForce(Owner.Position + SteeringDirection);
    }

    /// <summary>Back toward the middle of the world once outside the circle that fits in it.</summary>
    public class KeepInCircle : BaseBehavior
    {
        public KeepInCircle(IBoid owner) : base(owner)
        {
        }

        public override Vector2 GetSteering()
        {
            var flock = (Flock)Owner.Flock;
            var radius = Math.Min(flock.Size.X, flock.Size.Y) / 2f;
            return Vector2.Distance(Owner.Position, flock.Center) > radius ? Owner.SeekForce(flock.Center) : Vector2.Zero;
        }
    }

    /// <summary>Toward the VIP it guards, at full speed.</summary>
    public class GuardCohesion : BaseBehavior
    {
        public GuardCohesion(IBoid owner) : base(owner)
        {
        }

        public virtual IMover Vip { protected get; set; }

        public override Vector2 GetSteering()
        {
            var vip = Vip;
            return vip != null && Vector2.Distance(vip.Position, Owner.Position) <= Owner.VipQueryRadius
                ? Owner.SeekForce(vip.Position)
                : Vector2.Zero;
        }
    }

    /// <summary>Away from the VIP it guards, at full speed over the distance: beside a cohesion toward the same
    /// VIP, the boid settles where the distance is the separation's weight over the cohesion's.</summary>
    public class GuardSeparation : BaseBehavior
    {
        public GuardSeparation(IBoid owner) : base(owner)
        {
        }

        public virtual IMover Vip { protected get; set; }

        public override Vector2 GetSteering()
        {
            var vip = Vip;
            var away = vip == null ? Vector2.Zero : Owner.Position - vip.Position;
            var distance = away.Length();
            return distance > 0f && distance <= Owner.VipQueryRadius
                ? away / distance * Owner.MaxSpeed / distance
                : Vector2.Zero;
        }
    }
}
