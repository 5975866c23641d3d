/*
 * Controllable creature built on the game object. It turns directional, gamepad and lunge input
 * into thrust, applies ground friction and drag as forces, faces its direction of travel and
 * animates an optional pair of hand renders. Update runs once per frame: it rebuilds the body and
 * shape transforms, sums thrust and drag into the force accumulator, and eases each arm toward a
 * target angle set by the current hand mode. Contacts are resolved separately, with
 * doPhysicsCollision changing velocities and Push nudging positions apart.
 */
using Cursed.input;
using Cursed.geom;
using Cursed.view;
using Cursed.view.renders;
using Cursed.gob.tile;
using Microsoft.Xna.Framework;
using System;

namespace Cursed.gob.mob {
    public class Mob : Gob, IControllable, IFocus {
        protected Vector2 direction;
        protected Vector2 force;
        protected float drag;
        /// <summary>
        /// Seconds of lunge remaining. It keeps counting below zero after a lunge ends, and that
        /// negative value serves as the lunge cooldown.
        /// </summary>
        private float lungeLeft;
        private float armSpacing;

        private float arm1Angle, arm2Angle;
        private float arm1AngleDst, arm2AngleDst;
        private bool armsFree;
        
        private bool armsWaving;
        private float waveAngle, waveTime;
        private bool armsWaddling;
        private float waddleDistance;
        private Vector2 lastLoc;

        private RenderInfo arm1Info, arm2Info;
        private bool hasHands;
        private string handPreset;

        private Vector2 lastNonZeroDir;
        private bool faceWalk;

        public Mob(CursedGame game, MobInfo info) : base(game, info) {
            lungeLeft = 0;
            force = Vector2.Zero;
            drag = 0.0f;
            direction = Vector2.Zero;
            if(renderInfo != null) {
                renderInfo.Mask = info.Mask;
            }
            arm1Angle = (float)Math.PI/4;
            arm2Angle = (float)-Math.PI/4;
            arm1AngleDst = (float)Math.PI/4;
            arm2AngleDst = (float)-Math.PI/4;
            armsFree = true;
            hasHands = false;
            armsWaving = false;
            armsWaddling = false;
            waveTime = 0.0f;
            waddleDistance = 0.0f;
            faceWalk = true;
            armSpacing = 0.75f;
        }

        public float ArmSpacing {
            get { return armSpacing; }
            set { armSpacing = value; }
        }

        public bool FaceWalk {
            get { return faceWalk; }
            set { faceWalk = value; }
        }

        public bool HasHands {
            get { return hasHands; }
            set { hasHands = value; }
        }

        public string HandPreset {
            get { return handPreset; }
            set { handPreset = value; }
        }

        /// <summary>
        /// t is in turns: t = 0.5 adds pi to both targets, so the arms swing half a revolution
        /// around the body from their resting spots.
        /// </summary>
        public void SpinHands(float t) {
            arm1AngleDst = MobInfo.Theta + (float)Math.PI/4;
            arm2AngleDst = MobInfo.Theta - (float)Math.PI/4;
            arm1AngleDst += t*2*(float)Math.PI;
            arm2AngleDst += t*2*(float)Math.PI;
            armsFree = false;
        }

        public void RelaxHands() {
            armsFree = true;
            armsWaving = false;
            FaceWalk = true;
        }

        public void ClapHands(float theta) {
            arm1AngleDst = theta;
            arm2AngleDst = theta;
            armsFree = false;
            FaceWalk = true;
        }

        public void WaveHands(float theta) {
            armsWaving = true;
            armsWaddling = false;
            armsFree = false;
            waveAngle = theta;
            FaceWalk = false;
        }

        public void WaddleHands() {
            armsWaddling = true;
            armsWaving = false;
            armsFree = false;
            FaceWalk = true;
        }

        private void updateArmRender(RenderInfo armInfo, float theta) {
            if(armInfo == null)
                return;
            // Matrices compose left to right. The hand is scaled to a quarter of the mob, pushed
            // out along local +y by Scale*armSpacing, rotated so that +y points along theta, and
            // then moved to the mob's location.
            armInfo.Transform = Matrix.CreateScale(MobInfo.Scale*0.25f);
            armInfo.Transform *= Matrix.CreateTranslation(new Vector3(0.0f,
            MobInfo.Scale*armSpacing, 0.0f));
            armInfo.Transform *= Matrix.CreateRotationZ(theta-
            (float)Math.PI/2);
            armInfo.Transform *= Matrix.CreateTranslation(MobInfo.Loc3);
        }

        public override void Load() {
            base.Load();
            // HasHands and HandPreset have to be set before Load; each arm fetches its own preset
            // info and takes the body's mask.
            if(HasHands) {
                arm1Info = RenderPresets.GetPreset(handPreset);
                arm1Info.Mask = renderInfo.Mask;
                addRender(arm1Info.Render, arm1Info);
                arm2Info = RenderPresets.GetPreset(handPreset);
                arm2Info.Mask = renderInfo.Mask;
                addRender(arm2Info.Render, arm2Info);
            }
        }

        public RenderInfo RenderInfo {
            get { return renderInfo; }
        }

        public override void Update(GameTime gameTime) {
            float seconds = gameTime.ElapsedGameTime.Milliseconds*0.001f;
            // LungeLeft has no floor here and drifts negative, which performLunge reads as time
            // since the lunge ended.
            LungeLeft -= seconds;
            if(renderInfo != null) {
                updateRenderTransform(renderInfo);
            }
            updateTransform();
            float friction = 0.0f, dragPlus = 0.0f;
            if(!MobInfo.Flying) {
                bool touchingBridge = false;
                // A bridge anywhere in contact makes the mob ignore water beneath it, so this
                // first pass must finish before grounds are weighed.
                foreach(Gob gob in touchedGobs) {
                    if(gob is Bridge) {
                        touchingBridge = true;
                        break;
                    }
                }
                foreach(Gob gob in touchedGobs) {
                    if(gob is Ground) {
                        Ground ground = (Ground)gob;
                        if(ground is Water && touchingBridge)
                            continue;
                        // The strongest ground wins: touching grounds with friction 0.5 and 0.8
                        // gives 0.8. Touching no ground leaves friction at 0, so a walking mob off
                        // every ground gets no thrust.
                        dragPlus = Math.Max(dragPlus, ground.GroundInfo.Drag);
                        friction = Math.Max(friction, ground.GroundInfo.Friction);
                    }
                }
            }
            else { //flying
                friction = 1f;
            }
            // drag holds MobInfo.Drag plus anything added through ApplyDrag since the last frame.
            // It is reset to MobInfo.Drag right after use, so ApplyDrag lasts one frame.
            drag += dragPlus;
            float thrustAmount = MobInfo.Thrust;
            if(LungeLeft > 0)
                thrustAmount *= MobInfo.LungeFactor;
            ApplyForce(direction*thrustAmount*friction);
            Vector2 dragForce = -1*drag*MobInfo.Vel;
            drag = MobInfo.Drag;
            // The cap is momentum divided by frame time, the force that, applied for one frame to
            // this mass, removes the whole velocity. Example: speed 2, mass 3 and 0.02 s give a
            // cap of 300.
            float dragForceCap = MobInfo.Vel.Length()*MobInfo.Mass/seconds;
            if(dragForce.Length() > dragForceCap) {
                dragForce.Normalize();
                dragForce *= dragForceCap;
            }
            ApplyForce(dragForce);

            if(direction != Vector2.Zero)
                lastNonZeroDir = direction;
            if(FaceWalk) {
                float dirTheta = (float)Math.Atan2(
                lastNonZeroDir.Y, lastNonZeroDir.X);
                if(lastNonZeroDir == Vector2.Zero)
                    dirTheta = 0;
                MobInfo.Theta = dirTheta;
            }

            if(HasHands) {
                if(armsFree) {
                    arm1AngleDst = MobInfo.Theta + (float)Math.PI/4;
                    arm2AngleDst = MobInfo.Theta - (float)Math.PI/4;
                }
                if(armsWaving) {
                    waveTime += seconds;
                    arm1AngleDst = waveAngle + (float)Math.PI/4;
                    arm2AngleDst = waveAngle - (float)Math.PI/4;
                    arm1AngleDst += 0.2f*(float)Math.Sin(waveTime*20.0f);
                    arm2AngleDst -= 0.2f*(float)Math.Sin(waveTime*20.0f);
                }
                // The later mode blocks overwrite earlier targets, so if several arm flags are set
                // at once, waddling wins over waving and waving wins over free.
                if(armsWaddling) {
                    waddleDistance += (GobInfo.Loc-lastLoc).Length();
                    lastLoc = GobInfo.Loc;
                    float waddleAngle = ((float)Math.PI*3.0f/8.0f);
                    arm1AngleDst = MobInfo.Theta + waddleAngle;
                    arm2AngleDst = MobInfo.Theta - waddleAngle;
                    arm1AngleDst += 0.4f*(float)Math.Sin(waddleDistance*2.0f);
                    arm2AngleDst += 0.4f*(float)Math.Sin(waddleDistance*2.0f);
                }
                // A target more than pi away is shifted by 2 pi so the arm turns the short way.
                // Example: with the arm at 3.0 and the target at -3.0, the target becomes about
                // 3.28 and the arm eases to about 3.08.
                if(arm1AngleDst-arm1Angle > Math.PI)
                    arm1AngleDst -= (float)(2*Math.PI);
                if(arm1Angle-arm1AngleDst > Math.PI)
                    arm1AngleDst += (float)(2*Math.PI);
                // Each frame covers 30% of the remaining gap, so the arm eases in rather than
                // snapping; the C# remainder keeps the angle within one turn of zero and keeps its
                // sign.
                arm1Angle = 0.7f*arm1Angle + 0.3f*arm1AngleDst;
                arm1Angle %= (float)(2*Math.PI);
                if(arm2AngleDst-arm2Angle > Math.PI)
                    arm2AngleDst -= (float)(2*Math.PI);
                if(arm2Angle-arm2AngleDst > Math.PI)
                    arm2AngleDst += (float)(2*Math.PI);
                arm2Angle = 0.7f*arm2Angle + 0.3f*arm2AngleDst;
                arm2Angle %= (float)(2*Math.PI);

                updateArmRender(arm1Info, arm1Angle);
                updateArmRender(arm2Info, arm2Angle);
            }
            
            base.Update(gameTime);
        }

        public MobInfo MobInfo {
            get { return (MobInfo)info; }
        }

        public void ApplyForce(Vector2 f) {
            force += f;
        }

        public Vector2 Force {
            get { return force; }
            set { force = value; }
        }

        public void ApplyDrag(float d) {
            drag += d;
        }

        public override bool CanTouch(Gob other) {
            if(other is Wall) {
                Wall wall = (Wall)other;
                // For walls, aquaphobic mobs collide with water, flying mobs pass over water and
                // short walls, and any other mob collides only with deep water that has no bridge.
                if(MobInfo.Aquaphobic && other is Water)
                    return true;
                if(MobInfo.Flying && ((other is Water || wall.WallInfo.IsShort)))
                    return false;
                if(other is Water) {
                    if(!((Water)other).WaterInfo.Deep || ((Water)other).IsBridged)
                        return false;
                    System.Console.WriteLine("touching water");
                }
            }
            return base.CanTouch(other);
        }

        public void doPhysicsCollision(Gob gob) {
            Vector2 otherVel = Vector2.Zero;
            Vector2 vel = MobInfo.Vel;
            if(gob is Mob) {
                otherVel = ((Mob)gob).MobInfo.Vel;
            }
            vel -= otherVel;
            Vector2 collisionNormal = Shape.intersectionNormal(gob.Shape);
            Vector2 normalizedCollisionNormal = collisionNormal;
            normalizedCollisionNormal.Normalize();
            // Only an approach along the normal, a negative dot product of the relative velocity,
            // is resolved; a separating pair is left alone.
            float dotProduct = Vector2.Dot(normalizedCollisionNormal, vel);
            if(dotProduct < 0) {
                Vector2 component = normalizedCollisionNormal * dotProduct;
                Vector2 reaction = vel - component;

                // Velocity becomes the other's velocity plus the tangential part, so the
                // approaching component is first removed entirely.
                MobInfo.Vel = otherVel + reaction;

                //bouncing by mass, unless the other one is stuck
                float myMass = 0f;
                float hisMass = 1f;
                if(gob is Mob && !((Mob)gob).MobInfo.Stuck) {
                    Mob other = (Mob)gob;
                    myMass = MobInfo.Mass;
                    hisMass = other.MobInfo.Mass;
                }
                // Against a non-mob or a stuck mob, myMass is 0 and nothing is added back, so this
                // mob just slides. Between free mobs, both gain component*myMass/(myMass+hisMass):
                // masses 2 and 3 give each of them 2/5 of the removed component.
                MobInfo.Vel += component*(myMass-0f*hisMass)/(myMass+hisMass);
                if(gob is Mob && !((Mob)gob).MobInfo.Stuck) {
                    Mob other = (Mob)gob;
                    other.MobInfo.Vel += component*1f*myMass/(myMass+hisMass);
                }

            }
        }

        public void Push(float factor) {
            foreach(Gob gob in touchedGobs) {
                // Only gobs that still intersect after earlier pushes are moved, and transforms
                // are refreshed after each push so later intersection tests see the new positions.
                if(touches(gob) && !MobInfo.Stuck && !Transcendent &&
                !gob.Transcendent) {
                    Vector2 normal = Shape.intersectionNormal(gob.Shape);
                    pushOff(gob, normal, factor);
                    updateTransform();
                    if(gob is Mob) {
                        ((Mob)gob).updateTransform();
                    }
                }
            }
        }

        protected void pushOff(Gob gob, Vector2 normal, float factor) {
            // Nothing moves when the zero normal gives no direction, when the pair already
            // separates along the normal, or when the normal points from this gob toward the other
            // rather than away from it.
            if(normal == Vector2.Zero)
                return;
            Vector2 vel = MobInfo.Vel;
            if(gob is Mob)
                vel -= ((Mob)gob).MobInfo.Vel;
            if(Vector2.Dot(vel, normal) > 0)
                return;
            Vector2 offDir = GobInfo.Loc-gob.GobInfo.Loc;
            if(Vector2.Dot(offDir, normal) < 0)
                return;
            Vector2 off = normal*factor;
            // A free mob shares the push: with factor 0.1 and normal (1,0), each moves 0.05 apart.
            // Against a stuck mob or any other gob, this mob moves the full 0.1.
            if(gob is Mob && !((Mob)gob).MobInfo.Stuck) {
                off *= 0.5f;
                gob.GobInfo.Loc -= off;
            }
            GobInfo.Loc += off;
        }

        protected void updateTransform() {
            if(shape != null)
                shape.setTransform(MobInfo.Loc, MobInfo.Theta, MobInfo.Scale);
        }

        protected virtual void updateRenderTransform(RenderInfo rInfo) {
            rInfo.Transform = Matrix.CreateScale(MobInfo.Scale);
            rInfo.Transform *= Matrix.CreateRotationZ(MobInfo.Theta);
            rInfo.Transform *= Matrix.CreateTranslation(MobInfo.Loc3);
        }

        public void UpdatePosition(float seconds) {
            MobInfo.Theta += MobInfo.Omega*seconds;
            // Force accumulated through ApplyForce during Update is discarded here, so anything
            // that reads Force must do so before this call.
            force = Vector2.Zero;
        }

        protected virtual void performLunge() {
            if(LungeLeft > 0)
                return;
            // A new lunge starts only after LungeLeft falls below minus three durations. With
            // LungeDuration 0.2, a lunge lasts 0.2 s, the next is allowed 0.6 s after it ends, and
            // the first is allowed only 0.6 s after creation.
            if(LungeLeft < -1.0f*MobInfo.LungeDuration*3.0f) {
                LungeLeft = MobInfo.LungeDuration;
            }
        }

        public virtual void control(ControlInfo cInfo) {
            if(cInfo is DirectionControlInfo) {
                direction = ((DirectionControlInfo)cInfo).Direction;
            }
            // The left stick is used only while direction is still zero.
            if(cInfo is GamePadInfo && direction == Vector2.Zero) {
                direction = ((GamePadInfo)cInfo).LeftStick;
            }
            if(cInfo is LungeInfo) {
                performLunge();
            }
        }

        public float LungeLeft {
            get { return lungeLeft; }
            set { lungeLeft = value; }
        }

        public bool Lunging {
            get { return lungeLeft > 0.0f; }
        }

        public Vector2 Loc {
            get { return MobInfo.Loc; }
        }
    }
}
