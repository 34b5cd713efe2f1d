/*
 * Places and moves a single shared 3D camera for a board game, turning requests to frame the
 * spinner, a car, a peg or an event into timed camera moves, and turning touch gestures into
 * picking, zooming and panning. The PanTo methods call StartTransition, which either snaps the
 * camera into place or sets up the interpolator and an eTransition state. Update then calls
 * UpdateState each frame. UpdateState either advances the running interpolation, chains to the
 * next stage (zoom out, pan, zoom in) once it finishes, or, at rest, keeps the camera attached to
 * the followed car or peg. Every path writes the shared base point m_position and the two offsets
 * m_MoveInterp and m_LookInterp, from which Update builds the view matrix and frustum.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameOfLife.Life
{
    /// <summary>
    /// The eye sits at m_position + m_MoveInterp and looks at m_position + m_LookInterp, so
    /// m_position is the framed target and the two vectors are offsets from it.
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// Bounds on m_position.X while dragging in free look; they do not change with zoom, unlike
        /// the Z bounds.
        /// </summary>
        private const float MIN_X = -4100f;
        private const float MAX_X = 4100f;
        /// <summary>
        /// Pinch limits for m_position.Y. Each step is 100 and the limit is tested before the step,
        /// so spreading from Y=0 gives -100, -200, -300 and then stops, while pinching in from 0
        /// stops exactly at 1200.
        /// </summary>
        private const int ZOOM_MIN_Y = -250;
        private const int ZOOM_MAX_Y = 1200;

        /// <summary>
        /// The first six states and eFreeLookRot are resting states (see DestinationReached); the
        /// eTransition states are passing states that UpdateState moves on from once the interpolator
        /// finishes.
        /// </summary>
        public enum eState
        {
            eNone,
            eStateLookAtCar,
            eStateLookAtSpinner,
            eStateFreeLook,
            eStateEvent,
            eStateLookAtPeg,

            eTransitionZoomOut,
            eTransitionPan,
            eTransitionZoomIn,
            eTransitionSimple,

            eFreeLookRot
        };

        /// <summary>
        /// The framing a transition is heading for. It picks the offsets in StartTransition,
        /// SetupZoomIn and UpdateState, and it decides which resting state a finished transition
        /// lands in.
        /// </summary>
        private enum eOffsetType
        {
            eUnknown,
            eOffsetCarChase,
            eOffsetCarCircle,
            eOffsetCarTopDown,
            eOffsetSpinner,
            eOffsetFreeLook,
            eOffsetEvent,
            eOffsetEventMarriage,
            eOffsetPeg,

            /// <summary>
            /// PanToCar adds a route index to eOffsetMinCar, so route 0 is chase, 1 is circle, 2 is
            /// top-down and 3 is spinner. ShouldTransitionToNewOffset treats the range from
            /// eOffsetMinCar up to, but not including, eOffsetSpinner as the car views.
            /// </summary>
            eOffsetMinCar = eOffsetCarChase,
            eOffsetMaxCar = eOffsetSpinner
        };

        /// <summary>
        /// Created lazily by Instance; init must run before Update, because m_Interp and both
        /// averagers stay null until then.
        /// </summary>
        static private Camera instance;
        private readonly BoundingFrustum viewFrustum = new BoundingFrustum(Matrix.Identity);
        private Vector3 m_CarChaseOffset;
        /// <summary>
        /// Ring buffer of the un-rotated chase offset, filled each resting frame and emptied
        /// whenever a new transition starts.
        /// </summary>
        private VectorAverager m_CarChaseOffsetAverager;
        private Vector3 m_CarCircleOffset;
        /// <summary>
        /// Radians added per millisecond while the followed car moves, so a full circle takes about
        /// 2π / 0.0007 ≈ 8976 ms, or roughly 9 seconds of car motion.
        /// </summary>
        private float m_CarCircleSpeed;
        private Car m_CarFollowed;

        private Vector3 m_CarLookOffset;
        private Vector3 m_CarTopDownOffset;
        private VectorAverager m_CarTopDownOffsetAverager;
        /// <summary>
        /// Angle for the circling view, reset to 0 by StartTransition and advanced only in
        /// UpdateState's resting branch.
        /// </summary>
        private float m_CircleCamHeading;
        private Vector3 m_EventLookOffset;
        private Vector3 m_EventMoveOffset;
        private Vector3 m_FreeLookOffsetLow;
        /// <summary>
        /// Drives every timed move. Its m_InterpType string ("offset" or "pos") tells UpdateState
        /// which fields it writes into.
        /// </summary>
        private Interpolator m_Interp = null;
        /// <summary>
        /// Offset from m_position to the point looked at; zero means the camera looks straight at
        /// the target.
        /// </summary>
        private Vector3 m_LookInterp;
        private Vector3 m_MarriageLookOffset;
        private Vector3 m_MarriageMoveOffset;
        /// <summary>
        /// Not constants, because each pinch step shifts both Z bounds by 35 so the drag window
        /// follows the zoomed view.
        /// </summary>
        private float MAX_Z = 2300f;
        private float MIN_Z = -2100f;
        /// <summary>
        /// Offset from m_position to the eye.
        /// </summary>
        private Vector3 m_MoveInterp;
        /// <summary>
        /// Multiplier from drag pixels to world units. Each zoom-out step adds 0.3, so the same
        /// drag covers more ground from higher up.
        /// </summary>
        private float m_moveSpeed = 4f;
        /// <summary>
        /// Durations in milliseconds, set in init and passed to the interpolator as its run time.
        /// </summary>
        private int m_PanTime;
        private Vector3 m_PegLookOffset;
        private Vector3 m_PegMoveOffset;
        private int m_PegTime;
        private int m_RotateTime;
        private Vector3 m_SpinnerLookOffset;
        public Vector3 m_SpinnerMoveOffset;
        /// <summary>
        /// The framing most recently requested. It stays set after the transition ends, so the
        /// resting branch of UpdateState keeps using it.
        /// </summary>
        private eOffsetType m_TransitionOffsetType;
        private int m_ZoomTime;
        private eState m_currCamState;
        private Vector3 m_destLookPosition;
        /// <summary>
        /// Target position of the current transition. StartTransition compares it with a new
        /// request to skip repeats.
        /// </summary>
        private Vector3 m_destPosition;
        private bool m_freeLook;
        /// <summary>
        /// Base point the camera frames, which is the target entity's position. It is moved
        /// directly during pans and at rest, and by drags in free look.
        /// </summary>
        public Vector3 m_position;
        private Matrix m_projectionMatrix;
        private Matrix m_viewMatrix;

        private Camera()
        {
        }

        /// <summary>
        /// Returns the one shared camera, creating it on first access without initialising it.
        /// </summary>
        public static Camera Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Camera();
                }
                return instance;
            }
        }

        /// <summary>
        /// Sets the projection, every framing offset and duration, and starts framed on the spinner
        /// at the origin. It also builds the interpolator and averagers that Update depends on.
        /// </summary>
        public void init(float aspectRatio)
        {
            // 45-degree vertical field of view, with near and far planes at 1 and 10000 world
            // units.
            m_projectionMatrix = Matrix.CreatePerspectiveFieldOfView(
                MathHelper.ToRadians(45), aspectRatio,
                1f, 10000f);

            m_position = new Vector3(0f, 0f, 0f);

            m_currCamState = eState.eStateLookAtSpinner;

            m_FreeLookOffsetLow = new Vector3(0f, 900f, 600f);
            m_SpinnerMoveOffset = new Vector3(0f, 1800f, 450f);
            m_SpinnerLookOffset = new Vector3(0f, 0f, 100f);
            m_CarChaseOffset = new Vector3(0f, 250f, -300f);
            m_CarCircleOffset = new Vector3(0f, 250f, -200f);
            m_CarTopDownOffset = new Vector3(0f, 900f, 170f);
            m_CarLookOffset = new Vector3(0f, 30f, 0f);
            m_EventMoveOffset = new Vector3(-350f, 400f, 0f);
            m_EventLookOffset = new Vector3(0f, 150f, 0f);
            m_MarriageMoveOffset = new Vector3(-350f, 350f, 150f);
            m_MarriageLookOffset = new Vector3(0f, 150f, 0f);
            m_PegMoveOffset = new Vector3(0f, 70f, -150f);
            m_PegLookOffset = new Vector3(0f, 50f, 0f);
            // Starts with the eye already at the spinner offset and a zero look offset, matching
            // the initial eStateLookAtSpinner.
            m_MoveInterp = m_SpinnerMoveOffset;
            m_LookInterp = new Vector3();
            m_CarCircleSpeed = 0.0007f;
            m_CircleCamHeading = 0f;
            m_Interp = new Interpolator(m_MoveInterp, m_LookInterp);
            m_ZoomTime = 700;
            m_PanTime = 1300;
            m_RotateTime = 1300;
            m_PegTime = 2500;
            // Both averagers hold the last 16 samples.
            m_CarChaseOffsetAverager = new VectorAverager(16);
            m_CarTopDownOffsetAverager = new VectorAverager(16);
        }

        public BoundingFrustum GetFrustum()
        {
            return viewFrustum;
        }

        /// <summary>
        /// Same eye point that Update passes to CreateLookAt.
        /// </summary>
        public Vector3 GetPosition()
        {
            return m_position + m_MoveInterp;
        }

        public Matrix GetProjectionMatrix()
        {
            return m_projectionMatrix;
        }

        public Matrix GetViewMatrix()
        {
            return m_viewMatrix;
        }

        public eState GetState()
        {
            return m_currCamState;
        }

        /// <summary>
        /// Runs once per frame with the elapsed milliseconds. It handles touch input first, so a
        /// drag or pinch takes effect in this frame's view matrix.
        /// </summary>
        public void Update(int timeMs, List<GestureSample> gestures)
        {
            // Gestures are read only in the two free-look states; in every other state they are
            // ignored.
            if (m_currCamState == eState.eStateFreeLook || m_currCamState == eState.eFreeLookRot)
            {
                UpdateTouch(gestures);
            }
            // While skipping, 1000 ms steps are repeated until a resting state is reached, so any
            // transition in progress finishes within this one frame.
            if (SkipManager.Instance.IsSkipping())
            {
                while (!DestinationReached())
                {
                    UpdateState(1000);
                }
            }
            else
            {
                UpdateState(timeMs);
            }
            // Rebuilt every frame from the current base point and offsets, with world Y as up.
            m_viewMatrix = Matrix.CreateLookAt(m_position + m_MoveInterp, m_position + m_LookInterp, Vector3.Up);
            // Kept in step with the view matrix, so GetFrustum callers see this frame's view
            // volume.
            viewFrustum.Matrix = m_viewMatrix*m_projectionMatrix;
        }

        /// <summary>
        /// Passing true forces eStateFreeLook immediately, without a transition; passing false only
        /// clears the flag and leaves the state unchanged.
        /// </summary>
        public void SetFreeLook(bool val)
        {
            if (val)
            {
                m_currCamState = eState.eStateFreeLook;
            }
            m_freeLook = val;
        }

        /// <summary>
        /// Applies double-tap picking, pinch zoom and drag panning from this frame's gesture list.
        /// </summary>
        private void UpdateTouch(List<GestureSample> gestures)
        {
            // When space picking is off, every gesture is ignored, including pinch and drag.
            if (Board.Instance.m_canPickSpace)
            {
                foreach (GestureSample gesture in gestures)
                {
                    if (gesture.GestureType == GestureType.DoubleTap)
                    {
                        // The return leaves the whole method, so any gestures after a rejected
                        // double tap in the same batch are dropped as well.
                        if (Board.Instance.IsSpaceInfoPopupVisible() && gesture.Position.Y < 150)
                        {
                            return;
                        }

                        //ignore gestures from the info panel
                        if (gesture.Position.X > 150 && gesture.Position.X < 650 && gesture.Position.Y > 350)
                        {
                            return;
                        }
                        Viewport curView = SharedGraphicsDeviceManager.Current.GraphicsDevice.Viewport;

                        // Unprojecting the tap at depth 0 and depth 1 gives points on the near and
                        // far planes. With an identity world matrix, the ray between them is in
                        // world space.
                        Vector3 ray1 = curView.Unproject(new Vector3(gesture.Position.X, gesture.Position.Y, 0),
                                                         m_projectionMatrix, m_viewMatrix, Matrix.Identity);
                        Vector3 ray2 = SharedGraphicsDeviceManager.Current.GraphicsDevice.Viewport.Unproject(new Vector3(gesture.Position.X,
                                                                                                                         gesture.Position.Y,
                                                                                                                         1),
                                                                                                             m_projectionMatrix,
                                                                                                             m_viewMatrix, Matrix.Identity);
                        // Normalised so Board.TryPickSpace receives a unit direction.
                        Vector3 ray3 = ray2 - ray1;
                        ray3.Normalize();
                        var ray = new Ray(ray1, ray3);
                        Board.Instance.TryPickSpace(ray);
                    }
                    else if (gesture.GestureType == GestureType.Pinch)
                    {
                        // A and C are where the two fingers were before this sample, and B and D
                        // are where they are now.
                        Vector2 A = gesture.Position - gesture.Delta;
                        Vector2 B = gesture.Position;
                        Vector2 C = gesture.Position2 - gesture.Delta2;
                        Vector2 D = gesture.Position2;

                        float oldDist = (A - C).Length();
                        float newDist = (B - D).Length();

                        // Fingers moving apart lower the camera (zoom in). Fingers moving together
                        // raise it.
                        if (oldDist < newDist)
                        {
                            if (m_position.Y > ZOOM_MIN_Y)
                            {
                                m_position.Y -= 100;
                                m_LookInterp.Z -= 38;
                                // One step in: Y -100, look Z -38, speed -0.3, Z window +35. The
                                // zoom-out branch applies the exact opposite, so pairs of steps
                                // cancel.
                                m_moveSpeed -= 0.3f;
                                MAX_Z += 35;
                                MIN_Z += 35;
                            }
                        }
                        else
                        {
                            if (m_position.Y < ZOOM_MAX_Y)
                            {
                                m_position.Y += 100;
                                m_LookInterp.Z += 38;
                                m_moveSpeed += 0.3f;
                                MAX_Z -= 35;
                                MIN_Z -= 35;
                            }
                        }
                    }
                    else if (gesture.GestureType == GestureType.FreeDrag)
                    {
                        // Dragging moves the base point only in plain free look and only while
                        // investment mode is not active.
                        if (m_currCamState == eState.eStateFreeLook && !LifeEngine.Instance.Game.m_modeInvestment.IsActivated())
                        {
                            // Subtracting makes the board follow the finger. At speed 4, a
                            // 10-pixel drag right moves X by -40.
                            m_position.X -= m_moveSpeed*gesture.Delta.X;
                            m_position.Z -= m_moveSpeed*gesture.Delta.Y;

                            // X is clamped to ±4100 and Z to the current window, which pinch zoom
                            // shifts.
                            if (m_position.X > MAX_X)
                            {
                                m_position.X = MAX_X;
                            }

                            if (m_position.X < MIN_X)
                            {
                                m_position.X = MIN_X;
                            }

                            if (m_position.Z > MAX_Z)
                            {
                                m_position.Z = MAX_Z;
                            }

                            if (m_position.Z < MIN_Z)
                            {
                                m_position.Z = MIN_Z;
                            }
                        }
                        else if (m_currCamState == eState.eFreeLookRot)
                        {
                            // In eFreeLookRot, dragging moves the look target instead, five times
                            // faster, and with no clamping.
                            m_LookInterp.X -= m_moveSpeed*gesture.Delta.X*5;
                            m_LookInterp.Z -= m_moveSpeed*gesture.Delta.Y*5;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True for every state except the four eTransition states, meaning no interpolated move is
        /// in progress.
        /// </summary>
        public bool DestinationReached()
        {
            return m_currCamState == eState.eStateFreeLook ||
                   m_currCamState == eState.eStateLookAtCar ||
                   m_currCamState == eState.eStateLookAtSpinner ||
                   m_currCamState == eState.eStateEvent ||
                   m_currCamState == eState.eStateLookAtPeg ||
                   m_currCamState == eState.eFreeLookRot ||
                   m_currCamState == eState.eNone;
        }

        /// <summary>
        /// Clearing the state first sends StartTransition down its instant-placement path, since
        /// eNone has no case in its switch. A single 2000 ms update step then runs.
        /// </summary>
        public void GoToSpinner()
        {
            m_currCamState = eState.eNone;
            PanToSpinner();
            UpdateState(2000);
        }

        /// <summary>
        /// Picks a random car view from the car's allowed camera routes, or free look when asked.
        /// The request is dropped entirely while skipping.
        /// </summary>
        public void PanToCar(Car pCar, bool freeLookNotChase = false)
        {
            if (SkipManager.Instance.IsSkipping())
            {
                return;
            }
            // Set before the transition check. If the view change is refused, the resting branch
            // of UpdateState simply starts tracking this car with the current view.
            m_CarFollowed = pCar;
            if (freeLookNotChase)
            {
                StartTransition(pCar.GetDrawPos(), eOffsetType.eOffsetFreeLook);
                return;
            }
            var routes = new List<uint>();
            // Fills the list with route indices; when it is empty, the camera does nothing.
            pCar.GetValidCamerasForRoute(routes);

            if (routes.Count > 0)
            {
                var r = new Random();
                int randRoute = (int) routes[r.Next(routes.Count)];

                // For example, route 2 gives eOffsetMinCar (1) + 2 = 3, which is
                // eOffsetCarTopDown.
                var pos = (eOffsetType) (eOffsetType.eOffsetMinCar + randRoute);
                if (ShouldTransitionToNewOffset(pos))
                {
                    StartTransition(pCar.GetDrawPos(), pos);
                }
            }
        }

        public void PanToSpinner(bool freeLook = false)
        {
            if (Spinner.Instance != null)
            {
                StartTransition(Spinner.Instance.GetDrawPos(), freeLook ? eOffsetType.eOffsetFreeLook : eOffsetType.eOffsetSpinner);
            }
        }

        public void PanToSpinnerFast()
        {
        }

        /// <summary>
        /// Ignored while skipping and while any transition is still running, so a peg view never
        /// interrupts a move.
        /// </summary>
        public void PanToPeg(Car pCar)
        {
            if (SkipManager.Instance.IsSkipping())
            {
                return;
            }
            if (!DestinationReached())
            {
                return;
            }
            m_CarFollowed = pCar;
            StartTransition(pCar.GetPegPos(), eOffsetType.eOffsetPeg);
        }

        /// <summary>
        /// Marriage events use a lower move offset that sits further back along Z than the ordinary
        /// event offset.
        /// </summary>
        public void PanToEvent(Vector3 eventPos, bool marriage)
        {
            if (SkipManager.Instance.IsSkipping())
            {
                return;
            }
            StartTransition(eventPos, marriage ? eOffsetType.eOffsetEventMarriage : eOffsetType.eOffsetEvent);
        }

        /// <summary>
        /// Refuses a change to the same framing, or from one car view to another car view, so a car
        /// can switch routes without the camera flying out and back.
        /// </summary>
        private bool ShouldTransitionToNewOffset(eOffsetType offsetType)
        {
            if (offsetType == m_TransitionOffsetType)
            {
                return false;
            }
            if (offsetType >= eOffsetType.eOffsetMinCar && offsetType < eOffsetType.eOffsetSpinner &&
                m_TransitionOffsetType >= eOffsetType.eOffsetMinCar && m_TransitionOffsetType < eOffsetType.eOffsetSpinner)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Chooses how to reach the new framing from the current state. It either starts a staged
        /// or simple interpolated transition, or snaps straight into place when no case applies.
        /// </summary>
        private void StartTransition(Vector3 pEntPos, eOffsetType offsetType)
        {
            // A request with the same target position that ShouldTransitionToNewOffset rejects is
            // ignored. A new position always goes through, even between two car views.
            if (m_destPosition == pEntPos && !ShouldTransitionToNewOffset(offsetType))
            {
                return;
            }

            m_TransitionOffsetType = offsetType;
            m_destPosition = pEntPos;
            // Old samples and the circle angle from the previous target are dropped, so the new
            // framing starts from clean values.
            m_CarChaseOffsetAverager.Clear();
            m_CarTopDownOffsetAverager.Clear();
            m_CircleCamHeading = 0;
            bool bTransSet = false;
            // States without a case here (eNone, eFreeLookRot and the eTransition states) fall
            // through to instant placement.
            switch (m_currCamState)
            {
                case eState.eStateLookAtCar:
                    if (offsetType == eOffsetType.eOffsetEvent)
                    {
                        m_currCamState = SetupTransition(m_EventMoveOffset, m_EventLookOffset, m_RotateTime, true, true);
                        bTransSet = true;
                    }
                    else if (offsetType == eOffsetType.eOffsetEventMarriage)
                    {
                        m_currCamState = SetupTransition(m_MarriageMoveOffset, m_MarriageLookOffset, m_RotateTime, true, true);
                        bTransSet = true;
                    }
                    else if (offsetType == eOffsetType.eOffsetPeg)
                    {
                        m_currCamState = SetupTransition(m_PegMoveOffset, m_PegLookOffset, m_PegTime, true, true);
                        bTransSet = true;
                    }
                    else
                    {
                        // Covers spinner, free look and car views. A car view can reach this
                        // branch only when the target position changed.
                        m_currCamState = SetupZoomOut();
                        bTransSet = true;
                    }
                    break;
                case eState.eStateLookAtSpinner:
                    if (offsetType == eOffsetType.eOffsetCarChase || offsetType == eOffsetType.eOffsetCarCircle ||
                        offsetType == eOffsetType.eOffsetCarTopDown || offsetType == eOffsetType.eOffsetFreeLook)
                    {
                        m_currCamState = SetupZoomOut();
                        bTransSet = true;
                    }
                    break;
                // Free look is already high above the board, so the zoom-out stage is skipped and
                // the camera pans straight away.
                case eState.eStateFreeLook:
                    if (offsetType == eOffsetType.eOffsetSpinner || offsetType == eOffsetType.eOffsetCarChase ||
                        offsetType == eOffsetType.eOffsetCarTopDown || offsetType == eOffsetType.eOffsetCarCircle)
                    {
                        m_currCamState = SetupPan();
                        bTransSet = true;
                    }
                    break;
                case eState.eStateEvent:
                    if (offsetType == eOffsetType.eOffsetCarChase)
                    {
                        m_currCamState = SetupTransition(m_CarChaseOffset, m_CarLookOffset, m_RotateTime, true, true);
                        bTransSet = true;
                    }
                    else if (offsetType == eOffsetType.eOffsetCarTopDown)
                    {
                        m_currCamState = SetupTransition(m_CarTopDownOffset, m_CarLookOffset, m_RotateTime, true, true);
                        bTransSet = true;
                    }
                    else if (offsetType == eOffsetType.eOffsetCarCircle)
                    {
                        // The circle view leaves its move offset unrotated here, while the look
                        // offset still turns with the car.
                        m_currCamState = SetupTransition(m_CarCircleOffset, m_CarLookOffset, m_RotateTime, false, true);
                        bTransSet = true;
                    }
                    else if (offsetType == eOffsetType.eOffsetSpinner || offsetType == eOffsetType.eOffsetFreeLook)
                    {
                        m_currCamState = SetupZoomOut();
                        bTransSet = true;
                    }
                    break;

                case eState.eStateLookAtPeg:
                    if (offsetType == eOffsetType.eOffsetCarChase)
                    {
                        m_currCamState = SetupTransition(m_CarChaseOffset, m_CarLookOffset, m_RotateTime, true, true);
                        bTransSet = true;
                    }
                    else if (offsetType == eOffsetType.eOffsetCarTopDown)
                    {
                        m_currCamState = SetupTransition(m_CarTopDownOffset, m_CarLookOffset, m_RotateTime, true, true);
                        bTransSet = true;
                    }
                    else if (offsetType == eOffsetType.eOffsetCarCircle)
                    {
                        m_currCamState = SetupTransition(m_CarCircleOffset, m_CarLookOffset, m_RotateTime, false, true);
                        bTransSet = true;
                    }
                    else if (offsetType == eOffsetType.eOffsetSpinner || offsetType == eOffsetType.eOffsetFreeLook)
                    {
                        m_currCamState = SetupZoomOut();
                        bTransSet = true;
                    }
                    break;
            }
            // Snaps without animation: the interpolator stops, the base jumps to the target, and
            // the offsets are set for the requested framing.
            if (!bTransSet)
            {
                m_Interp.StopInterpolator();
                m_MoveInterp = Vector3.Zero;
                m_LookInterp = Vector3.Zero;
                m_position = m_destPosition;
                switch (offsetType)
                {
                    case eOffsetType.eOffsetFreeLook:
                        m_MoveInterp = GetFreeLookOffset(pEntPos, true);
                        m_LookInterp = Vector3.Zero;
                        m_currCamState = SetupFreeLook();
                        break;
                    case eOffsetType.eOffsetCarChase:
                        m_MoveInterp = m_CarChaseOffset;
                        m_LookInterp = m_CarLookOffset;
                        m_currCamState = eState.eStateLookAtCar;
                        break;
                    case eOffsetType.eOffsetCarTopDown:
                        m_MoveInterp = m_CarTopDownOffset;
                        m_LookInterp = m_CarLookOffset;
                        m_currCamState = eState.eStateLookAtCar;
                        break;
                    case eOffsetType.eOffsetCarCircle:
                        m_MoveInterp = m_CarCircleOffset;
                        m_LookInterp = m_CarLookOffset;
                        m_currCamState = eState.eStateLookAtCar;
                        break;
                    case eOffsetType.eOffsetSpinner:
                        m_MoveInterp = m_SpinnerMoveOffset;
                        m_LookInterp = m_SpinnerLookOffset;
                        m_currCamState = eState.eStateLookAtSpinner;
                        break;
                    case eOffsetType.eOffsetEvent:
                        // Event framings rotate by the followed car's heading, so a car must have
                        // been set by PanToCar or PanToPeg beforehand.
                        m_MoveInterp = RotateVector(m_EventMoveOffset, m_position, m_CarFollowed.GetRotation());
                        m_LookInterp = RotateVector(m_EventLookOffset, m_position, m_CarFollowed.GetRotation());
                        m_currCamState = eState.eStateEvent;
                        break;
                    case eOffsetType.eOffsetEventMarriage:
                        m_MoveInterp = RotateVector(m_MarriageMoveOffset, m_position, m_CarFollowed.GetRotation());
                        m_LookInterp = RotateVector(m_MarriageLookOffset, m_position, m_CarFollowed.GetRotation());
                        m_currCamState = eState.eStateEvent;
                        break;
                    case eOffsetType.eOffsetPeg:
                        m_MoveInterp = m_PegMoveOffset;
                        m_LookInterp = m_PegLookOffset;
                        m_currCamState = eState.eStateLookAtPeg;
                        break;
                }
            }
        }

        /// <summary>
        /// Turns the offset about the world Y axis through the origin, so it stays relative to the
        /// target. For example, (0,250,-300) at π/2 becomes (-300,250,0).
        /// </summary>
        private Vector3 RotateVector(Vector3 pointToRotate, Vector3 rotationAxis, float angleRad)
        {
            Matrix m = Matrix.CreateRotationY(angleRad);
            pointToRotate = Vector3.Transform(pointToRotate, m);
            return pointToRotate;
        }

        /// <summary>
        /// First stage of a long move: the eye offset rises to the free-look height while the look
        /// offset goes to zero, over m_ZoomTime. The "offset" type makes UpdateState feed both
        /// offsets.
        /// </summary>
        private eState SetupZoomOut()
        {
            Vector3 tPoint = GetFreeLookOffset(m_destLookPosition, true);
            m_Interp.SetupInterpolator(tPoint, Vector3.Zero, m_ZoomTime, "offset");
            return eState.eTransitionZoomOut;
        }

        /// <summary>
        /// Scales the chosen direction so its Y equals p.Y - targetPos.Y. With the low free-look
        /// offset (0,900,600) and target Y 300, this gives (0,600,400); with target Y 0, it gives
        /// (0,900,600).
        /// </summary>
        private Vector3 GetFreeLookOffset(Vector3 targetPos, bool initialNotCurrent)
        {
            Vector3 p = initialNotCurrent ? m_FreeLookOffsetLow : -Vector3.UnitY;
            Vector3 v = p;
            v.Normalize();
            float yDif = p.Y - targetPos.Y;
            return v.Y != 0 ? (v/v.Y)*yDif : p;
        }

        /// <summary>
        /// Middle stage: the interpolator moves m_position to the destination in "pos" mode while
        /// the high eye offset left by the zoom-out stays in place.
        /// </summary>
        private eState SetupPan()
        {
            m_Interp.SetupInterpolator(m_destPosition, Vector3.Zero, m_PanTime, "pos");
            return eState.eTransitionPan;
        }

        /// <summary>
        /// Puts the base at height 50, looking 1000 units along +X, in the state where drags move
        /// the look point.
        /// </summary>
        public void FreeCam()
        {
            m_position = new Vector3(0f, 50f, 0f);
            m_LookInterp = new Vector3(1000f, 0f, 0f);
            m_currCamState = eState.eFreeLookRot;
        }

        private eState SetupFreeLook()
        {
            m_Interp.StopInterpolator();
            return eState.eStateFreeLook;
        }

        /// <summary>
        /// Drives the state machine. While the interpolator runs, it advances the interpolation;
        /// when it finishes, it either chains to the next stage or, at rest, re-attaches the camera
        /// to its target every call.
        /// </summary>
        private void UpdateState(int timeMs)
        {
            // A finished stage only sets up the next one in this call, so each stage change costs
            // one update with no motion.
            if (m_Interp.IsFinished())
            {
                if (m_currCamState == eState.eTransitionZoomOut)
                {
                    m_currCamState = SetupPan();
                }
                else if (m_currCamState == eState.eTransitionPan)
                {
                    // Free look ends after the pan, at the high offset, with no zoom-in stage.
                    if (m_TransitionOffsetType == eOffsetType.eOffsetFreeLook)
                    {
                        m_currCamState = SetupFreeLook();
                    }
                    else
                    {
                        m_currCamState = SetupZoomIn();
                    }
                }
                else if (m_currCamState == eState.eTransitionZoomIn)
                {
                    if (m_TransitionOffsetType == eOffsetType.eOffsetSpinner)
                    {
                        m_currCamState = eState.eStateLookAtSpinner;
                    }
                    else
                    {
                        m_currCamState = eState.eStateLookAtCar;
                    }
                }
                else if (m_currCamState == eState.eTransitionSimple)
                {
                    if (m_TransitionOffsetType == eOffsetType.eOffsetEvent ||
                        m_TransitionOffsetType == eOffsetType.eOffsetEventMarriage)
                    {
                        m_currCamState = eState.eStateEvent;
                    }
                    else if (m_TransitionOffsetType == eOffsetType.eOffsetCarChase ||
                             m_TransitionOffsetType == eOffsetType.eOffsetCarCircle ||
                             m_TransitionOffsetType == eOffsetType.eOffsetCarTopDown)
                    {
                        m_currCamState = eState.eStateLookAtCar;
                    }
                    else if (m_TransitionOffsetType == eOffsetType.eOffsetPeg)
                    {
                        m_currCamState = eState.eStateLookAtPeg;
                    }
                }
                else
                {
                    // Resting branch. It also runs for spinner, event and free-look states, where
                    // none of these cases match and nothing moves.
                    if (m_TransitionOffsetType == eOffsetType.eOffsetCarChase ||
                        m_TransitionOffsetType == eOffsetType.eOffsetCarTopDown)
                    {
                        m_position = m_CarFollowed.GetDrawPos();
                        bool eOffsetCarChase = m_TransitionOffsetType == eOffsetType.eOffsetCarChase;
                        // The same constant offset is added every frame, then averaged over the
                        // samples stored since the last Clear.
                        Vector3 sample = eOffsetCarChase ? m_CarChaseOffset : m_CarTopDownOffset;
                        if (eOffsetCarChase)
                        {
                            m_CarChaseOffsetAverager.AddSample(sample);
                            m_MoveInterp = m_CarChaseOffsetAverager.Average();
                        }
                        else
                        {
                            m_CarTopDownOffsetAverager.AddSample(sample);
                            m_MoveInterp = m_CarTopDownOffsetAverager.Average();
                        }
                        // Rotated by the car's current heading each frame, so the camera stays
                        // behind the car as it turns.
                        m_MoveInterp = RotateVector(m_MoveInterp, m_position, m_CarFollowed.GetRotation());
                    }
                    else if (m_TransitionOffsetType == eOffsetType.eOffsetPeg)
                    {
                        // At rest on a peg the base is the peg position, whereas SetupTransition
                        // used the car's draw position during the move.
                        m_position = m_CarFollowed.GetPegPos();
                    }
                    else if (m_TransitionOffsetType == eOffsetType.eOffsetCarCircle)
                    {
                        m_position = m_CarFollowed.GetDrawPos();
                        m_LookInterp = m_CarLookOffset;
                        // The circling stops while the car is idle and resumes from the same angle
                        // when it moves again.
                        if (!m_CarFollowed.IsIdle())
                        {
                            m_CircleCamHeading += m_CarCircleSpeed*timeMs;
                        }
                        m_MoveInterp = m_CarCircleOffset;
                        m_MoveInterp = RotateVector(m_MoveInterp, m_position, m_CircleCamHeading);
                    }
                }
            }
            else
            {
                // "offset" moves the eye and look offsets around a fixed base; any other type
                // ("pos") moves the base and the look offset.
                if (m_Interp.m_InterpType == "offset")
                {
                    m_Interp.Update(ref m_MoveInterp, ref m_LookInterp, timeMs);
                }
                else
                {
                    m_Interp.Update(ref m_position, ref m_LookInterp, timeMs);
                }
            }
        }

        /// <summary>
        /// Last stage: the offsets are interpolated down to the final framing. Car views are
        /// rotated by the car's heading at the moment the zoom-in starts.
        /// </summary>
        private eState SetupZoomIn()
        {
            if (m_TransitionOffsetType == eOffsetType.eOffsetSpinner)
            {
                m_Interp.SetupInterpolator(m_SpinnerMoveOffset, m_SpinnerLookOffset, m_ZoomTime, "offset");
            }
            else if (m_TransitionOffsetType == eOffsetType.eOffsetCarChase)
            {
                Vector3 t = RotateVector(m_CarChaseOffset, m_position, m_CarFollowed.GetRotation());
                Vector3 t1 = RotateVector(m_CarLookOffset, m_position, m_CarFollowed.GetRotation());
                m_Interp.SetupInterpolator(t, t1, m_ZoomTime, "offset");
            }
            else if (m_TransitionOffsetType == eOffsetType.eOffsetCarTopDown)
            {
                Vector3 t = RotateVector(m_CarTopDownOffset, m_position, m_CarFollowed.GetRotation());
                Vector3 t1 = RotateVector(m_CarLookOffset, m_position, m_CarFollowed.GetRotation());
                m_Interp.SetupInterpolator(t, t1, m_ZoomTime, "offset");
            }
            else if (m_TransitionOffsetType == eOffsetType.eOffsetCarCircle)
            {
                // The zoom-in uses the car's heading, but the resting circle view then uses
                // m_CircleCamHeading, which starts from 0.
                Vector3 t = RotateVector(m_CarCircleOffset, m_position, m_CarFollowed.GetRotation());
                Vector3 t1 = RotateVector(m_CarLookOffset, m_position, m_CarFollowed.GetRotation());
                m_Interp.SetupInterpolator(t, t1, m_ZoomTime, "offset");
            }
            return eState.eTransitionZoomIn;
        }

        /// <summary>
        /// Single-stage move between nearby framings. The base jumps to the followed car at once,
        /// and only the offsets are interpolated over timeMs.
        /// </summary>
        private eState SetupTransition(Vector3 moveOffset, Vector3 lookOffset, int timeMs, bool applyCarRotToMove, bool applyCarRotToLook)
        {
            // Only the base move is guarded. Either rotation flag reads m_CarFollowed, and every
            // caller passes at least one flag as true.
            if (m_CarFollowed != null)
            {
                m_position = m_CarFollowed.GetDrawPos();
            }
            if (applyCarRotToMove)
            {
                moveOffset = RotateVector(moveOffset, m_position, m_CarFollowed.GetRotation());
            }
            if (applyCarRotToLook)
            {
                lookOffset = RotateVector(lookOffset, m_position, m_CarFollowed.GetRotation());
            }

            m_Interp.SetupInterpolator(moveOffset, lookOffset, timeMs, "offset");
            return eState.eTransitionSimple;
        }

        /// <summary>
        /// Fixed-size ring buffer of vectors that reports the mean of the samples it currently
        /// holds. maxSize must be at least 1, or AddSample indexes past the array.
        /// </summary>
        public class VectorAverager
        {
            private readonly Vector3[] m_container;
            private readonly int m_maxSize;
            private bool m_isFull;
            private int m_sampleIndex;

            public VectorAverager(int maxSize)
            {
                m_container = new Vector3[maxSize];
                m_sampleIndex = 0;
                m_maxSize = maxSize;
                m_isFull = false;
            }

            /// <summary>
            /// Overwrites the oldest slot once the buffer wraps. With size 16, the 17th sample goes
            /// into slot 0 and marks the buffer full.
            /// </summary>
            public void AddSample(Vector3 sampleValue)
            {
                m_container[m_sampleIndex] = sampleValue;
                ++m_sampleIndex;
                if (m_sampleIndex >= m_maxSize)
                {
                    m_sampleIndex = 0;
                    m_isFull = true;
                }
            }

            /// <summary>
            /// Before the buffer wraps, the mean covers slots 0 to m_sampleIndex-1; once full, it
            /// covers all slots, which are the last maxSize samples.
            /// </summary>
            public Vector3 Average()
            {
                int count = m_isFull ? m_maxSize : m_sampleIndex;
                var ret = new Vector3(0, 0, 0);
                int i;

                for (i = 0; i < count; i++)
                {
                    ret += m_container[i];
                }

                var V = new Vector3(0, 0, 0);
                // With no samples, the result is the zero vector instead of a division by zero.
                if (count > 0)
                {
                    V = ret/count;
                }

                return V;
            }

            /// <summary>
            /// Zeroes every slot and resets the index and full flag, so the next Average counts
            /// only new samples.
            /// </summary>
            public void Clear()
            {
                for (int i = 0; i < m_maxSize; ++i)
                {
                    m_container[i] = Vector3.Zero;
                }
                m_sampleIndex = 0;
                m_isFull = false;
            }
        }
    }
}
