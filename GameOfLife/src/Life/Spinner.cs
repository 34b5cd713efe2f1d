/*
 * A singleton that models the game's spinner wheel. Touch drags turn it directly, releasing a drag
 * turns the recent drag speed into a spin, and the per-frame Update slows that spin until it
 * stops. init must run before Update or touch handling because it creates the two Averager
 * instances, and LoadSpinner must run before Draw. GetSpinnerVal maps the angle onto ten 36-degree
 * segments, and DoRandomSpin starts a spin with no touch input.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using System;

namespace GameOfLife.Life
{
    public class Spinner
    {
        public enum eSpinState
        {
            eIdle,
            eControlled,
            eSpinning,
            eSpinFaster
        } ;

        /// <summary>
        /// Converts speed to angle: each millisecond adds 0.232 * speed radians.
        /// </summary>
        private const float m_SpinnerSpeedModifier = 0.232f;
        /// <summary>
        /// Speed lost per millisecond. From the 0.03 cap, a spin takes 0.03 / 0.000004 = 7500 ms to
        /// stop.
        /// </summary>
        private const float m_speedDecrease = 0.000004f;
        private const float m_SpinnerMaxSpeed = 0.03f;
        private const float m_SpinnerMinSpeed = 0.015f;
        /// <summary>
        /// Step size used while skipping. Each step removes 4000 * 0.000004 = 0.016 speed, so a
        /// 0.03 spin ends in two steps.
        /// </summary>
        private const int SKIP_TIMESTEP = 4000; // 4000ms (4 seconds)

        private static Spinner instance;
        private bool firstTouch;
        private float m_CurrentAngle;
        private eSpinState m_CurrentState;
        private Averager m_angleAverager;
        /// <summary>
        /// Angle dragged since the last Update. FreeDrag adds to it and Update resets it at the
        /// end.
        /// </summary>
        private float m_angleDelta;
        public bool m_enable;
        private Vector2 m_lastTouchPosition;
        private Vector3 m_modelPosition;
        private float m_speed;
        private Averager m_speedAverager;
        private Model m_spinnerModel;
        private int m_spinnerValue;


        #region Singleton

        private Spinner()
        {
        }

        public static Spinner Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Spinner();
                }
                return instance;
            }
        }

        #endregion

        public void LoadSpinner(ContentManager content)
        {
            m_spinnerModel = content.Load<Model>("ingame/models/spinner");
        }

        public void init(ContentManager content)
        {
            m_modelPosition = Vector3.Zero;

            m_speed = 0;
            m_spinnerValue = 0;
            m_angleDelta = 0;
            m_lastTouchPosition = new Vector2();

            m_CurrentAngle = MathHelper.ToRadians(-1 * 20);
            m_speedAverager = new Averager(4);
            m_angleAverager = new Averager(4);
            firstTouch = true;
        }

        public bool DoRandomSpin(bool isRemote)
        {
            return DoRandomSpin();
        }

        public bool DoRandomSpin()
        {
            Random rand = new Random();
            float scale = 100.0f;
            int min = (int) (m_SpinnerMinSpeed*scale);
            int max = (int) (m_SpinnerMaxSpeed*scale);
            // rand.Next excludes max, so before clamping the value is a whole hundredth from min
            // up to one hundredth below max.
            float randomValue = rand.Next(min, max)/scale;
            randomValue = MathHelper.Clamp(randomValue, m_SpinnerMinSpeed, m_SpinnerMaxSpeed);

            if (rand.NextDouble() < 0.6f) randomValue *= -1;
            // The clamped value is at least 0.015, so times 1.7 it is at least 0.0255, above the
            // minimum. startSpin then caps it at 0.03.
            startSpin((randomValue)* 1.7f, true);
            return true;
        }

        public int GetSpinnerVal()
        {
            // Truncates to whole degrees and folds into 0..359, so negative angles land in the
            // same segments. For example, 100 degrees gives 100 / 36 = 2, which becomes 3.
            int spunval = (int) MathHelper.ToDegrees(m_CurrentAngle);
            spunval = spunval % 360;
            if (spunval < 0) spunval += 360;
            m_spinnerValue = spunval/36;
            m_spinnerValue++; // want the value on the top not the bottom
            return m_spinnerValue;
        }

        public bool IsSpinning()
        {
            return (m_CurrentState == eSpinState.eSpinning);
        }

        public eSpinState GetSpinnerState()
        {
            return m_CurrentState;
        }

        public void Update(int elapsedTime)
        {
            // The spinner is frozen while the camera is still moving.
            if (Camera.Instance.DestinationReached() == false)
			{
				return;
			}
			
            if (m_CurrentState == eSpinState.eControlled)
            {
                UpdateMovement(elapsedTime);
            }
            else
            {
                ApplyDeceleration(elapsedTime);
            }

            // With skip on, it runs 4000 ms steps until the spin stops. Each step is a nested
            // Update, so the camera check applies to it too.
            if (SkipManager.Instance.IsSkipping() && m_CurrentState == eSpinState.eSpinning)
            {
                while (IsSpinning()) // keep spinning until it spinnerisn't
                {
                    Update(SKIP_TIMESTEP);
                }
            }
            m_angleDelta = 0;
        }


        public float GetCurrentAngle()
        {
            return m_CurrentAngle;
        }


        private void ApplyDeceleration(int elapsedTime)
        {
            // Moves speed toward zero from either sign and never past it. Only eSpinning becomes
            // eIdle at zero; other states keep their value.
            float speedInc = elapsedTime*m_speedDecrease;
            if (m_speed > 0)
            {
                m_speed = System.Math.Max(0, m_speed - speedInc);
            }
            else
            {
                m_speed = System.Math.Min(0, m_speed + speedInc);
            }
            m_speedAverager.AddSample(m_speed);
            m_CurrentAngle += m_SpinnerSpeedModifier*m_speed*elapsedTime;
           
            if (m_speed == 0 && m_CurrentState == eSpinState.eSpinning)
            {
                m_CurrentState = eSpinState.eIdle;
            }
        }

        private void UpdateMovement(int time)
        {
            if (time > 0)
            {
                // The speed sample is the averaged drag angle per millisecond, and Average doubles
                // the mean. Four deltas of 0.1 over 16 ms give an Average of 0.2 and a speed of
                // 0.0125.
                m_angleAverager.AddSample(m_angleDelta);
                float deltaAngle = m_angleAverager.Average();
                float deltaTurn = deltaAngle/time;

                m_speedAverager.AddSample(deltaTurn); // add the speed to the averager
                if (m_CurrentState != eSpinState.eControlled)
                {
                    m_CurrentAngle += deltaAngle;
                }
            }
        }

        public bool startSpin()
        {
            // The release speed is the averaged recent drag speed, which is twice the mean of up
            // to four samples.
            return startSpin(m_speedAverager.Average());
        }

        private bool startSpin(float speed, bool isAI = false)
        {
            // Clamps the magnitude to 0.03 in either direction, so -0.05 becomes -0.03.
            if (speed > 0)
            {
                if (speed > m_SpinnerMaxSpeed)
                {
                    speed = m_SpinnerMaxSpeed;
                }
            }
            if (speed < 0)
            {
                if (speed < -m_SpinnerMaxSpeed)
                {
                    speed = -m_SpinnerMaxSpeed;
                }
            }
            m_speed = speed;
            // Both averagers are emptied so the next drag starts from fresh samples.
            m_speedAverager.Clear();
            m_angleAverager.Clear();
            m_CurrentState = eSpinState.eIdle;

            // A spin below 0.015 in magnitude does not start. The state becomes eSpinFaster and
            // false is returned, though m_speed keeps the small value.
            if (System.Math.Abs(m_speed) >= m_SpinnerMinSpeed)
            {
                m_CurrentState = eSpinState.eSpinning;
                m_angleDelta = 0;
                return true;
            }
            m_CurrentState = eSpinState.eSpinFaster;
            return false;
        }

        public void UpdateSpinnerTouch(List<GestureSample> gestures)
        {
            // Touch is read only while not spinning, once the camera has arrived and m_enable is
            // set.
            if (m_CurrentState != eSpinState.eSpinning && IsSpinning() == false
				&& Camera.Instance.DestinationReached() == true && m_enable==true)
            {
                UpdateTouch(gestures);
            }
        }
        
        public void SetEnable(bool val)
        {
     		m_enable = val;
        }

        private void UpdateTouch(List<GestureSample> gestures)
        {
            foreach (GestureSample sample in gestures)
            {
                switch (sample.GestureType)
                {
                    case GestureType.Tap:
                        // A tap passes a speed far below the minimum, so it always ends in
                        // eSpinFaster.
                        startSpin(0.0000001f);
                        break;
                    case GestureType.FreeDrag:
                        if (firstTouch)
                        {
                            m_lastTouchPosition = sample.Position;
                            firstTouch = false;
                        }
                        // Atan2 of the sine and cosine wraps the difference into -pi..pi, so
                        // crossing the seam counts as a short move. An old angle of 3.1 and a new
                        // one of -3.1 give -6.2, which wraps to about 0.08.
                        float newAngle = CalculateAngleFromTouchPos(sample.Position);
                        float oldAngle = CalculateAngleFromTouchPos(m_lastTouchPosition);
                        // work out the shortest angle
                        float angle = (float) System.Math.Atan2(System.Math.Sin(newAngle - oldAngle),
                                                                System.Math.Cos(newAngle - oldAngle));
                        angle *= 2;
                        if (Camera.Instance.DestinationReached() == true && IsSpinning() == false && angle != 0)
                        {
                            m_angleDelta += angle;
                            m_CurrentAngle += angle;
                            m_CurrentState = eSpinState.eControlled;
                        }
                        // Stored even when the angle is not applied, so the next sample compares
                        // against the latest touch.
                        m_lastTouchPosition = sample.Position;
                        break;
                    case GestureType.DragComplete:
                        // Resetting firstTouch stops the next drag from comparing against this
                        // drag's last point.
                        firstTouch = true;
                        startSpin();
                        break;
                    case GestureType.Flick:
                        break;
                }
            }
        }

        private Vector2 GetTouchAreaCentre()
        {
            Vector2 max;
            max.X = TouchPanel.DisplayWidth;
            max.Y = TouchPanel.DisplayHeight;
            Vector2 middle = Vector2.Zero;
            middle.X = max.X/2;
            middle.Y = max.Y/2;
            return middle;
        }

        private float CalculateAngleFromTouchPos(Vector2 touchPos)
        {
            // The angle is measured from the screen centre with Atan2(X, Y), which means from the
            // +Y axis pointing down the screen.
            Vector2 centre = touchPos - GetTouchAreaCentre();

            return (float) System.Math.Atan2(centre.X, centre.Y);
        }


        public void Draw(BoundingFrustum boundingFrustum)
        {
            Matrix[] transforms = new Matrix[m_spinnerModel.Bones.Count];
            m_spinnerModel.CopyAbsoluteBoneTransformsTo(transforms);
            var modelBoundingSphare = m_spinnerModel.Meshes[0].BoundingSphere;

            // Culls using only the first mesh's bounding sphere. A partial overlap still draws.
            if (boundingFrustum.Contains(modelBoundingSphare) != ContainmentType.Disjoint)
            {
                foreach (ModelMesh mesh in m_spinnerModel.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        effect.EnableDefaultLighting();
                        effect.AmbientLightColor = new Vector3(0.6f, 0.6f, 0.6f);
                        // While skipping, the wheel is drawn unrotated.
                        if (SkipManager.Instance.IsSkipping())
                        {
                            effect.World = transforms[mesh.ParentBone.Index] * Matrix.CreateRotationY(0) *
                                           Matrix.CreateTranslation(m_modelPosition);
                        }
                        else
                        {
                            effect.World = transforms[mesh.ParentBone.Index] *
                                           Matrix.CreateRotationY(m_CurrentAngle) *
                                           Matrix.CreateTranslation(m_modelPosition);
                        }
                        effect.View = Camera.Instance.GetViewMatrix();
                        effect.Projection = Camera.Instance.GetProjectionMatrix();
                    }
                    mesh.Draw();
                }
            }
        }


        public Vector3 GetDrawPos()
        {
            return m_modelPosition;
        }
    }
}
