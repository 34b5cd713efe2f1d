/*
 * Moves a player's car along a route of board spaces and draws the car model with up to six pegs
 * riding in it. A caller fills the route with AddToPath and then calls Go. After that, each Tick
 * advances the fade, any running peg animations and the car's distance along the current space's
 * car path. When a target space is reached, Tick calls Place and switches to kPaused or kDone as
 * the route requires. Within a space, motion is either following a path by distance or a timed
 * slide that turns the model onto a new path. Draw renders using the position, heading and alpha
 * that Tick leaves behind, so init must run first to load the models, animations and peg tables.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using System;
using Microsoft.Phone.Shell;
using System.Diagnostics;

namespace GameOfLife.Life
{
	// Responsible for handling the car animation and the drawing of the pegs.
	public class Car
	{
		/// <summary>
		/// The 16 pairs in m_mediumCenterPoints give GetAdjustedCenterPos one entry per sprite
		/// frame, for frames 0 to 15.
		/// </summary>
		public const int NUM_CAR_FRAMES = 16;
		public const int NUM_CAR_START_FRAMES = 2;
		/// <summary>
		/// Capacity of m_pSpaces; AddToPath drops any space beyond this many.
		/// </summary>
		public const int CAR_NUM_BOARD_SPACES = 16;
		public const int DEFAULT_NUM_CAR_FRAMES = 8;
		public const int EXTRA_CAR_FRAMES = 16;
		/// <summary>
		/// Also serves as the default fade-out length in milliseconds, through GetFadeTime.
		/// </summary>
		public const int kCarStartAnimFrameTime = 300;
		public const int kCarStopAnimFrameTime = 200;
		public const int kSmokeFrameTime = 100;
		/// <summary>
		/// Magnitude that CalcNewVelocity gives m_accel along the direction of travel.
		/// </summary>
		public const int kAccelScalarFixed = 48;

		/// <summary>
		/// Tick moves the car only while it is kMoving. Reaching a pause space mid-route gives
		/// kPaused, and passing the last route space gives kDone; leaving either takes SetState or
		/// Go.
		/// </summary>
		public enum CarState
		{
			kIdle,
			kMoving,
			kPaused,
			kDone
		}

		/// <summary>
		/// SetColor maps YELLOW to the orange texture and any value other than BLUE, RED or YELLOW
		/// to the green one.
		/// </summary>
		public enum Color
		{
			GREEN,
			YELLOW,
			BLUE,
			RED,

			kNumColors
		}

		protected enum EFadeState
		{
			eFadeNone,
			eFadeOut,
			eFadeIn
		}

		/// <summary>
		/// Path distance per millisecond of dt, multiplied by the time step in UpdateMotion; init
		/// sets 0.003.
		/// </summary>
		private float m_CarMaxSpeed;
		/// <summary>
		/// Motion mode within the current space, kept apart from m_currState, which covers the
		/// whole route.
		/// </summary>
		private eMotionState m_CurrentState;
		private float m_Distance;
		/// <summary>
		/// Null-checked and compared with each space's m_CarPath to decide how to move, while
		/// positions are sampled from m_Path_new, so Place and slide completion always set both
		/// together.
		/// </summary>
		public CIwPathNurbs m_Path;
		private Carpath m_Path_new;
		private Model m_PegModel;
		protected Vector3 m_accel;
		private Texture2D m_boyTexture;
		private Model m_carModel;
		private Texture2D m_carTexture;
		/// <summary>
		/// Set again each time a space is reached, so Tick tests for an occupied next space once
		/// per space.
		/// </summary>
		protected bool m_checkNextSpaceIsOccupied;
		/// <summary>
		/// Sprite frame taken from the last placed space; it indexes m_mediumCenterPoints and so
		/// must stay within 0 to 15.
		/// </summary>
		protected int m_curCarFrame;
		protected int m_curDistanceFixed;
		protected int m_currBoardSpaceIdx;
		protected CarState m_currState;
		protected bool m_endAnimPlaying;
		protected int m_endFrame;
		protected bool m_extraCarFrames;
		private Texture2D m_girlTexture;
		protected int m_halfDistanceFixed;
		protected int m_nextSpaceDistanceFixed;
		protected int m_nextSpaceProgressFixed;
		protected int m_numBoardSpaces;
		protected int m_numCarFrames;
		protected BoardSpace m_pCurrBoardSpace;
		private int[] m_pDrawOrder;
		protected Player m_pDriver;
		private int[] m_pPegCoords;
		private int[] m_pPegCoordsEnd;
		private int[] m_pPegCoordsStart;
		protected int m_pegCoordOffsetX;
		protected int m_pegCoordOffsetY;
		private Vector3 m_pegPos;
		private Quaternion m_pegRot;
		protected bool m_placed;
		/// <summary>
		/// True while a retire peg jump plays; Draw then uses m_pegPos and m_pegRot for the peg in
		/// seat 0.
		/// </summary>
		private bool m_retired;
		protected bool m_smokeAnimPlaying;
		protected bool m_smokePlaced;
		protected int m_smokeX;
		protected int m_smokeY;
		protected bool m_speedingUp;
		protected bool m_startAnimPlaying;
		protected int m_startFrame;
		protected Vector3 m_startPos;
		protected int m_startSpaceIdx;
		protected int m_startSpeedFixed;
		protected bool m_stopSpace;
		protected int m_totalDistanceFixed;
		protected Vector3 m_vel;
		/// <summary>
		/// Route buffer; AddToPath writes at m_currBoardSpaceIdx, and Tick walks it from 0 after
		/// Go.
		/// </summary>
		protected BoardSpace[] m_pSpaces = new BoardSpace[CAR_NUM_BOARD_SPACES];
		/// <summary>
		/// Holds this starting value until Place, a slide or PlaceOnPath sets a real position.
		/// </summary>
		protected Vector3 m_pos = new Vector3(0.0f, -100.0f, 0.0f);

		/// <summary>
		/// Leaves an idle car with an empty route and full opacity; init still has to load its
		/// models and animations.
		/// </summary>
		public Car()
		{
			m_currState = Car.CarState.kIdle;
			m_currBoardSpaceIdx = 0;
			m_extraCarFrames = false;
			m_numCarFrames = DEFAULT_NUM_CAR_FRAMES;
			m_numBoardSpaces = 0;
			m_totalDistanceFixed = 0;
			m_stopSpace = false;
			m_placed = false;
			m_retired = false;
			m_InterpProgress = 0.0f;
			m_checkNextSpaceIsOccupied = true;
			m_FadeState = EFadeState.eFadeNone;
			m_FadeTimer = 0;
			m_CarOvertaking = null;
			m_modelRotation = 0;
			m_TargetSpace = null;
			tempDist = 0.0f;
			m_alpha = 1.0f;
		}

		private Vector3 m_spawnedPegOff;
		private Quaternion m_spawnedPegRot;
		/// <summary>
		/// True from SpawnPeg until pegSpawnAnim finishes; meanwhile Draw places seat spawnedPegIdx
		/// using m_spawnedPegOff and m_spawnedPegRot.
		/// </summary>
		private bool m_spawnPeg = false;
		private LifeAnimation pegSpawnAnim;
		private int spawnedPegIdx = 0;
		private LifeAnimation pegAnimation;
		private LifeAnimation pegAnimationB;

		/// <summary>
		/// Flat x,y pairs; the pair for a frame starts at frame*2, so frame 1 reads entries 2 and
		/// 3, giving (15, 13).
		/// </summary>
		private readonly int[] m_mediumCenterPoints = {
															15, 13, 15, 13, 15, 13, 15, 13, 15, 13, 15, 13, 15, 13, 15, 13, 15,
															13, 15, 13, 15, 13, 15, 13, 15, 13, 15, 13, 15, 13, 15, 13
														  };
		/// <summary>
		/// Flat x,y pairs read at idx*2. Draw uses the first six pairs, one per seat, and SpawnPeg
		/// reads any pair by index.
		/// </summary>
		private readonly int[] m_pegCoordsMedium = 	{ 
													22,  0,		0,  0,
													22,-22,		0,-22, 
													22,-44,		0,-44, 

													14,  9,		15, 12,		11, 10,		12, 13,		 8, 11,
													 9, 14,		15,  9,		15, 12,		11,  9,		11, 12,
													 7,  9,		 7, 12,		16,  9,		14, 12,		12,  8,
													10, 11,		 9,  6,		 7,  9,		15,  9,		12, 11,
													13,  7,		10,  9,		11,  5,		 8,  7,		17,  8,
													13, 10,		15,  5,		11,  7,		14,  3,		10,  5,
													18,  9,		13,  9,		18,  6,		13,  6,		18,  3,
													13,  3,		19, 10,		15,  9,		20,  7,		16,  6,
													21,  4,		17,  3,		19, 11,		16,  8,		21,  9,
													18,  6,		23,  7,		20,  4,		18, 11,		17,  8,
													21, 10,		20,  7,		24,  9,		23,  6,		16, 12,
													16,  9,		20, 12,		20,  9,		24, 12,		24,  9,
													16, 12,		16,  9,		19, 13,		19, 10,		22, 14,
													22, 11,		14, 12,		17, 10,		17, 14,		20, 12,
													20, 16,		23, 14,		14, 12,		17, 10,		16, 14,
													19, 12,		17, 17,		21, 15,		14, 11,		18, 11,
													14, 13,		18, 13,		14, 16,		18, 16,		14, 11,
													17, 11,		13, 13,		16, 14,		11, 16,		14, 17,
												};
		private readonly int[] m_pegCoordsMediumEnd = {
														13, 7,	15, 9,	11, 9,	13, 11,
														 9, 11,	11, 13,	14, 6,	15, 9,
														11, 7,	12, 10,	 8, 9,	 9, 12,
														13, 6,	13, 10,	10, 6,	10, 10,
														 7, 7,	 7, 11, 14, 6,	13, 9,
														12, 5,	11, 8,	 9, 4,	 8, 7,
														15, 7,	12, 9, 13, 5,	10, 7,
														11, 3,	 8, 5, 15, 6,	12, 7,
														14, 4,	11, 5,	13, 2,	10, 3,
														16, 7,	12, 7,	16, 5,	12, 5,
														16, 2,	12, 2,	17, 7,	14, 6,
														18, 5,	15, 4,	19, 3,	16, 2,
														18, 8,	15, 6,	19, 6,	16, 4,
														21, 5,	18, 3,	16, 9,	14, 6,
														19, 8,	17, 5,	22, 7,	20, 4,
														15, 10,	15, 6,	18, 9,	18, 5,
														21, 10,	21, 6,	14, 10,	15, 6,
														17, 11,	18, 7,	20, 12,	21, 8,
														14, 10,	16, 7,	16, 11,	18, 8,
														18, 13, 20, 10,	12, 9,	16, 7,
														13, 11,	17, 9,	15, 14,	19, 12,
														12, 7,	17, 7,	12, 10,	17, 10,
														12, 13,	17, 13,	12, 8,	16, 9,
														11, 10,	15, 11,	10, 12,	14, 13,
											};
		private readonly int[] m_pegCoordsMediumStart = {
														11, 10,	14, 13,	 9, 13,	12, 16,
														 7, 16,	10, 19,	11, 9,	13, 12,
														 8, 11,	10, 14,	 5, 14,	7, 17,
														12, 9,	12, 12,	 9, 10,	9, 13,
														 5, 11,	 5, 14,	13, 7,	12, 10,
														10, 7,	 9, 10,	 7, 7,	 6, 10,
														13, 7,	11, 10,	11, 6,	 9, 9,
														 9, 5,	 7, 8,	14, 7,	11, 8,
														13, 6,	10, 7,	12, 5,	 9, 6,
														16, 8,	12, 8,	16, 6,	12, 6,
														16, 4,	12, 4,	17, 9,	14, 8,
														18, 7,	15, 6,	19, 5,	16, 4,
														19, 8,	16, 6,	21, 7,	18, 5,
														23, 6,	20, 4,	18, 9,	16, 6,
														21, 9,	19, 6,	24, 9,	22, 6,
														18, 10,	17, 7, 21, 11,	20, 8,
														24, 11, 23, 8, 17, 12,	19, 10,
														20, 13, 22, 11,	23, 15,	25, 13,
														15, 12,	17, 11,	18, 14,	20, 13,
														21, 17,	23, 16,	14, 12,	17, 10,
														16, 15,	19, 13,	17, 18,	20, 17,
														13, 11,	17, 11,	13, 14,	17, 14,
														13, 18,	17, 18,	12, 10,	16, 11,
														11, 14,	15, 15,	10, 18,	14, 19,													
											};

		/// <summary>
		/// Draw reads only the first six entries, 0 to 5; each entry picks both a seat in the
		/// driver's occupant array and its coordinate pair.
		/// </summary>
		private readonly int[] m_pegDrawOrderMedium = {
														0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 5,
														0, 2, 4, 1, 3, 5, 4, 2, 0, 5, 3, 1,
														4, 5, 2, 3, 0, 1, 4, 5, 2, 3, 0, 1,
														5, 4, 3, 2, 1, 0, 5, 4, 3, 2, 1, 0, 5, 4, 3, 2, 1, 0, 5, 4, 3, 2, 1, 0,
														1, 0, 3, 2, 5, 4, 1, 0, 3, 2, 5, 4, 1, 0, 3, 2, 5, 4,
														0, 1, 2, 3, 4, 5, 0, 1, 2, 3, 4, 5
													};

		private Board GetBoard()
		{
			return Board.Instance;
		}

		/// <summary>
		/// The fade is updated before motion, so the alpha Draw uses reflects this frame's dt.
		/// </summary>
		public void Tick(int dt)
		{
			UpdateFade(dt);

			// Both jump animations write the shared m_pegPos and m_pegRot. StartRetirePegJump
			// starts only one of them at a time, and when either finishes, Draw goes back to the
			// seat transform.
			if (pegAnimation != null)
            {
                pegAnimation.Update(dt, ref m_pegPos, ref m_pegRot);
                if (pegAnimation.IsFinished())
                {
                    m_retired = false;
                }
            }

            if (pegAnimationB != null)
            {
                pegAnimationB.Update(dt, ref m_pegPos, ref m_pegRot);
                if (pegAnimationB.IsFinished())
                {
                    m_retired = false;
                }
            }

			if (pegSpawnAnim != null)
			{
				pegSpawnAnim.Update(dt, ref this.m_spawnedPegOff, ref this.m_spawnedPegRot);
				if (this.pegSpawnAnim.IsFinished())
				{
					this.m_spawnPeg = false;
				}
			}
			// Fades and peg animations keep running in every state, but only kMoving advances the
			// car.
			if (m_currState == Car.CarState.kMoving)
			{
				// First releases any car faded out for the previous space by fading it back in. If
				// the next space is occupied, the car honks and fades out that space's car, unless
				// its driver is retired.
				if (m_checkNextSpaceIsOccupied)
				{
					if (m_CarOvertaking != null)
					{
						m_CarOvertaking.Fade(false);
						m_CarOvertaking = null;
					}

					if (m_currBoardSpaceIdx < m_numBoardSpaces)
					{
						// The next space is found relative to the space last passed to Place, not
						// relative to the route entry.
						BoardSpace nextSpace = GetBoard().getNextSpace(m_pCurrBoardSpace);
						if (!GetBoard().spaceEmpty(nextSpace))
						{
							SoundManager.Instance.PlaySound(SoundManager.Sounds.eCarHonk);

							Car footCarInNextSpace = GetBoard().getCarInSpace(nextSpace, true);
							if (footCarInNextSpace != null && !footCarInNextSpace.getDriver().isRetired())
							{
								footCarInNextSpace.Fade(true);
								m_CarOvertaking = footCarInNextSpace;
							}
						}
					}

					m_checkNextSpaceIsOccupied = false;
				}

				// Update movement along path.
				if (m_currBoardSpaceIdx < m_numBoardSpaces)
				{
					// Called every tick, but SetNextWaypoint returns at once while the target is
					// unchanged, so the flags and any slide are set up once per space.
					SetNextWaypoint(m_pSpaces[m_currBoardSpaceIdx], m_currBoardSpaceIdx == 0, m_currBoardSpaceIdx == (m_numBoardSpaces - 1));
				}

				// With a three-space route, reaching the third space makes the index 3, which is
				// clamped back to 2 with kDone, so m_pSpaces[m_currBoardSpaceIdx] stays a valid
				// entry.
				if (UpdateMotion(dt))
				{
					Place(m_pSpaces[m_currBoardSpaceIdx]);

					m_currBoardSpaceIdx++;
					m_checkNextSpaceIsOccupied = true;
					if (m_currBoardSpaceIdx >= m_numBoardSpaces)
					{
						m_currBoardSpaceIdx = m_numBoardSpaces - 1;
						m_currState = Car.CarState.kDone;
					}
					else
					{
						// m_pCurrBoardSpace was just set by Place to the space reached. Only
						// spaces before the last can pause, since the last one leads to kDone.
						if (m_pCurrBoardSpace.IsPauseSpace())
						{
							m_currState = Car.CarState.kPaused;
						}
					}
				}
			}
		}

		/// <summary>
		/// Ignored while either jump has started. The offset and rotation are reset so the jump
		/// begins from the seat; mode above zero picks the first animation, and anything else picks
		/// the second.
		/// </summary>
		public void StartRetirePegJump(int mode)
		{
			if (pegAnimation.IsStarted() || pegAnimationB.IsStarted())
			{
				return;
			}

			m_pegPos = Vector3.Zero;
			m_pegRot = Quaternion.Identity;

			if (mode > 0)
				pegAnimation.StartAnimation();
			else
				pegAnimationB.StartAnimation();

			m_retired = true;
		}

		/// <summary>
		/// True once either jump animation has finished.
		/// </summary>
		public bool IsPegJumpAnimFinished()
		{
			bool finished = false;
			if (pegAnimation.IsFinished() || pegAnimationB.IsFinished())
				return true;
			return finished;
		}

		/// <summary>
		/// Fraction of a slide's turn done per second; at 2.0 a slide lasts 500 ms, so with dt of
		/// 100 it ends after five ticks.
		/// </summary>
		float m_CarRotateSpeed = 2.0f;
		private float m_modelRotation = 0;
		private float m_modelRotationSource;
		private float m_modelRotationTarget;
		private BoardSpace m_TargetSpace;
		private bool m_FirstWaypoint;
		private bool m_LastWaypoint;
		private float m_InterpProgress;

		/// <summary>
		/// A slide starts only when the space marks the start of a path other than the current one.
		/// The comparison uses m_CarPath, but the slide runs on m_CarPath_new.
		/// </summary>
		private void SetNextWaypoint(BoardSpace pSpace, bool firstWaypoint, bool lastWaypoint)
		{
			Debug.Assert(pSpace.m_CarPath != null || pSpace.m_CarPath_new != null);
			if (pSpace == m_TargetSpace)
			{
				return;
			}

			m_TargetSpace = pSpace;

			m_FirstWaypoint = firstWaypoint;
			m_LastWaypoint = lastWaypoint;

			// Check whether we need to transition from one path to another. This happens at the end of a path.
			if ((pSpace.m_CarPath != m_Path) && (pSpace.m_CarPathStart))
			{
				SetupSlide(pSpace.m_CarPath_new, 0.0f);
			}
			else
			{
				m_CurrentState = eMotionState.eFollowPath;
			}
		}

		private enum eMotionState
		{
			eIdle,
			eFollowPath,
			eSlide
		}

		// Calculate start values for sliding to the start of a new path.
		private void SetupSlide(Carpath pPath, float distance)
		{
			// The position jumps straight to the new path point; only the heading is interpolated
			// during the slide.
			m_pos = pPath.GetCarPositionOnPath(distance);
			Vector3 direction = pPath.GetCarDirectionOnPath(distance);
			// Atan2(X, Z) gives the heading about the Y axis that Draw applies with
			// CreateRotationY; a direction of (1, 0, 0) gives π/2.
			m_modelRotationTarget = (float)Math.Atan2((double)direction.X, (double)direction.Z);
			m_modelRotationSource = m_modelRotation;

			m_InterpProgress = 0.0f;
			m_CurrentState = eMotionState.eSlide;
		}

		/// <summary>
		/// Returns true when the car has reached m_TargetSpace, and Tick then places it there and
		/// moves on. Without a path, or while skipping, it reports arrival at once.
		/// </summary>
		private bool UpdateMotion(int timeStep)
		{
			bool transitionToNextSpace = false;
			if (m_TargetSpace != null)
			{
				if (m_TargetSpace.m_CarPath == null || m_Path == null)
				{
					return true;
				}

				// If we're fast forwarding, place at target.
				if (SkipManager.Instance.IsSkipping())
				{
					Place(m_TargetSpace);
					return true;
				}

				// If we're coming off a slide determine which turn our car is on.
				// Only the cars on these slides seem to get on the wrong path, not sure why and
				// couldn't find an accurate way to check which path the car is on for the rotation delta...
				if (m_CurrentState == eMotionState.eSlide)
				{
					if (m_TargetSpace.m_id == 97 && m_TargetSpace.m_CarPath.m_numPoints == 22)
					{
						m_modelRotationTarget = -1.57f;
					}
					else if (m_TargetSpace.m_id == 96 && m_TargetSpace.m_CarPath.m_numPoints == 306)
					{
						m_modelRotationTarget = 3.006f;
					}

					// Interpolates the raw angle values linearly, with no wrapping at ±π.
					Vector2 source = new Vector2(m_modelRotationSource, 0.0f);
					Vector2 destination = new Vector2(m_modelRotationTarget, 0.0f);
					m_InterpProgress += ((float)timeStep / 1000.0f) * m_CarRotateSpeed;
					m_InterpProgress = MathHelper.Min(m_InterpProgress, 1.0f);
					m_modelRotation = Vector2.Lerp(source, destination, m_InterpProgress).X;

					// Have we finished rotation?
					if (m_InterpProgress == 1.0f)
					{
						m_Path = m_TargetSpace.m_CarPath;
						m_Path_new = m_TargetSpace.m_CarPath_new;
						// Starts from zero on a space that begins its path, otherwise from the
						// space's own distance.
						m_Distance = m_TargetSpace.m_CarPathStart ? 0.0f : m_TargetSpace.m_Distance;
						if (m_TargetSpace.m_id == 96)
						{
							m_Distance = 198.9f;
						}
						PlaceOnPath();

						m_CurrentState = eMotionState.eFollowPath;
					}
				}
				else if (m_CurrentState == eMotionState.eFollowPath)
				{
					// With dt 33 and speed 0.003, the car advances about 0.099 per tick.
					float displacement = timeStep * m_CarMaxSpeed;
					m_Distance += displacement;

					// On the last waypoint the distance is clamped and motion idles. On other
					// waypoints any overshoot is kept and carries into the next space.
					if (m_Distance >= m_TargetSpace.m_Distance)
					{
						if (m_LastWaypoint)
						{
							// On the last waypoint, or using FF, make sure we don't go past the final distance.
							m_Distance = m_TargetSpace.m_Distance;

							m_CurrentState = eMotionState.eIdle;
						}

						transitionToNextSpace = true;
					}
					else if (m_Distance >= (int)m_Path.GetLength())
					{
						m_Distance -= displacement;
						SetupSlide(m_TargetSpace.m_CarPath_new, m_TargetSpace.m_Distance);
					}

					PlaceOnPath();
				}
			}
			return transitionToNextSpace;
		}

		public float GetCurrentDistanceOnPath()
		{
			return m_Distance;
		}

		/// <summary>
		/// Car faded out because it sits in the next space; it is faded back in when the next
		/// occupancy check runs.
		/// </summary>
		protected Car m_CarOvertaking;

		protected int m_FadeTimer;
		protected int m_FadeLength;
		protected EFadeState m_FadeState;
		private float tempDist;
		private float m_alpha;
		public float GetAlpha()
		{
			return m_alpha;
		}

		private Player getDriver()
		{
			return m_pDriver;
		}

		/// <summary>
		/// Fading in takes 500 ms and fading out takes kCarStartAnimFrameTime, 300 ms.
		/// </summary>
		private int GetFadeTime(bool outNotIn)
		{
			if (!outNotIn)
			{
				return 500;
			}

			return kCarStartAnimFrameTime;
		}

		public void Fade(bool outNotIn)
		{
			Fade(outNotIn, -1);
		}

		public bool IsPlaced()
		{
			return m_placed;
		}

		public bool IsStopped()
		{
			return m_stopSpace;
		}

		public BoardSpace GetSpace()
		{
			return m_pCurrBoardSpace;
		}

		/// <summary>
		/// A negative override picks the default time. An override of zero makes the next
		/// UpdateFade jump straight to the final alpha without dividing by the zero length.
		/// </summary>
		public void Fade(bool outNotIn, int fadeTimeOverride)
		{
			m_FadeState = outNotIn ? EFadeState.eFadeOut : EFadeState.eFadeIn;
			m_FadeTimer = fadeTimeOverride < 0 ? GetFadeTime(outNotIn) : fadeTimeOverride;
			m_FadeLength = m_FadeTimer;
		}

		public void ShowCar()
		{
		}

		/// <summary>
		/// Fading out over 300 ms with dt 100 leaves 200 on the timer, a ratio of 0.667 and invFade
		/// 170, so alpha is 0.667; a fade in would use 255 - 170 = 85, giving 0.333. The call after
		/// the timer reaches zero sets the end alpha and stops the fade.
		/// </summary>
		private void UpdateFade(int dt)
		{
			if (m_FadeState != EFadeState.eFadeNone)
			{
				bool out_ = (m_FadeState == EFadeState.eFadeOut);
				float fadeTime;
				byte invFade;
				Microsoft.Xna.Framework.Color tintAlpha;
				if (m_FadeTimer != 0)
				{
					m_FadeTimer = (int)MathHelper.Max(0.0f, m_FadeTimer - dt);

					fadeTime = (float)m_FadeTimer / (float)m_FadeLength;
					invFade = (byte)MathHelper.Max(0.0f, MathHelper.Min(fadeTime * 255.0f, 255.0f));
					tintAlpha = new Microsoft.Xna.Framework.Color(255, 255, 255, out_ ? invFade : 255 - invFade);
					m_alpha = ((float)tintAlpha.A / 255.0f);
				}
				else
				{
					Microsoft.Xna.Framework.Color tintAlpha1 = new Microsoft.Xna.Framework.Color(255, 255, 255, out_ ? 0 : 255);
					m_alpha = ((float)tintAlpha1.A / 255.0f);
					m_FadeState = EFadeState.eFadeNone;
				}
			}
		}

		private void AccelerateAndMove(int dt)
		{
			if (m_currState == CarState.kIdle)
			{
				return;
			}
			m_pos = m_vel = Vector3.Zero;
		}

		private void SetVelocity(int dX, int dY, int speed)
		{
			m_vel.X = (float)dX;
			m_vel.Y = (float)dY;
			m_vel.Normalize();
			m_vel = Vector3.Multiply(m_vel, speed);
		}

		/// <summary>
		/// Measures the straight distance from the previous route space, or from m_startPos for the
		/// first space, to the current position.
		/// </summary>
		private void CalcCurDisplacement()
		{
			Vector3 back = Vector3.Zero;
			if (m_currBoardSpaceIdx == 0)
			{
				back = m_startPos;
			}
			else
			{
				back.X = m_pSpaces[m_currBoardSpaceIdx - 1].m_x;
				back.Y = m_pSpaces[m_currBoardSpaceIdx - 1].m_y;
			}

			m_nextSpaceProgressFixed = this.GetDist(m_pos, back);
		}

		public CarState GetState()
		{
			return m_currState;
		}

		public void SetState(CarState state)
		{
			m_currState = state;
		}

		public void AddToPath(BoardSpace pSpace)
		{
			AddToPath(pSpace, false);
		}

		/// <summary>
		/// Passing clear resets the route. After a stop space, further adds are ignored until the
		/// next clear. The length between spaces is added as a truncated integer from their m_x and
		/// m_y, so a step of (1, 1) adds 1.
		/// </summary>
		public void AddToPath(BoardSpace pSpace, bool clear)
		{
			if (clear)
			{
				m_currBoardSpaceIdx = 0;
				m_numBoardSpaces = 0;
				m_totalDistanceFixed = 0;
				m_stopSpace = false;
			}

			if (m_stopSpace)
			{
				return;
			}

			// Entries beyond the 16-space capacity are dropped without counting.
			if (m_currBoardSpaceIdx < CAR_NUM_BOARD_SPACES)
			{
				m_pSpaces[m_currBoardSpaceIdx] = pSpace;
			}
			else
			{
				return;
			}

			Vector3 pos = Vector3.Zero;
			Vector3 v = Vector3.Zero;

			// The first leg is measured from the car's current position.
			if (m_currBoardSpaceIdx == 0)
			{
				pos = m_pos;
			}
			else
			{
				int x = m_pSpaces[m_currBoardSpaceIdx - 1].m_x;
				int y = m_pSpaces[m_currBoardSpaceIdx - 1].m_y;
				pos.X = x;
				pos.Y = y;
			}
			int X = m_pSpaces[m_currBoardSpaceIdx].m_x;
			int Y = m_pSpaces[m_currBoardSpaceIdx].m_y;
			v.X = X;
			v.Y = Y;

			v -= pos;
			m_totalDistanceFixed += (int)v.Length();
			m_currBoardSpaceIdx++;
			m_numBoardSpaces++;


			if (pSpace.IsStopSpace())
			{
				m_stopSpace = true;
			}
		}

		public bool IsIdle()
		{
			return m_currState == CarState.kIdle;
		}

		/// <summary>
		/// Starts with cameras 0 to 2 allowed and ANDs in each route space's flags, so only cameras
		/// that every space allows remain. Flags of 5 and 3 leave 1, which is camera 0. An empty
		/// route yields cameras 0 and 2.
		/// </summary>
		public void GetValidCamerasForRoute(List<uint> validCameras)
		{
			uint validCameraBits = 7u;

			validCameras.Clear();

			if (m_numBoardSpaces > 0)
			{
				for (uint i = 0; i < m_numBoardSpaces; ++i)
				{
					validCameraBits &= m_pSpaces[i].GetCarCameraFlags();
				}
			}
			else
			{
				validCameraBits = 1 << 0 | 1 << 2;
			}

			for (uint i = 0; i < 3; ++i)
			{
				uint validBit = (1u << ((int)i));
				if ((validCameraBits & validBit) != 0)
				{
					validCameras.Add(i);
				}
			}
		}

		/// <summary>
		/// Reads m_pSpaces[0], so at least one space must have been added. The speed is set to 60
		/// and then turned toward the first space.
		/// </summary>
		public void Go()
		{
			m_currState = CarState.kMoving;
			m_speedingUp = true;
			m_currBoardSpaceIdx = 0;
			m_vel.X = 1;
			m_vel.Y = 0;
			m_vel.X = 60f;
			m_vel.Y = 0;
			Vector3 forward = Vector3.Zero;
			forward.X = m_pSpaces[m_currBoardSpaceIdx].m_x;
			forward.Y = m_pSpaces[m_currBoardSpaceIdx].m_y;

			CalcNewVelocity(m_pos, forward);
			// Total plus an eighth past half the total: a route of 400 gives 200 + 50 = 250.
			m_halfDistanceFixed = m_totalDistanceFixed / 2;
			m_halfDistanceFixed += m_totalDistanceFixed / 8;
			m_curDistanceFixed = 0;
			m_nextSpaceDistanceFixed = GetDist(m_pos, forward);
			m_nextSpaceProgressFixed = 0;
			m_startPos = m_pos;
			m_startFrame = m_curCarFrame;

			m_endFrame = GetSpriteFrame(m_pSpaces[m_currBoardSpaceIdx]);

		}

		/// <summary>
		/// Keeps the current speed, truncated to an integer, and points it from here toward there.
		/// The acceleration has magnitude kAccelScalarFixed along the velocity and is reversed when
		/// m_speedingUp is false.
		/// </summary>
		private void CalcNewVelocity(Vector3 here, Vector3 there)
		{
			int speed = (int)m_vel.Length();
			Vector3 rawvel = there - here;
			rawvel.Normalize();
			if (speed == 0)
			{
				rawvel.X = 0;
				rawvel.X = 0;
			}
			else
			{
				rawvel = Vector3.Multiply(rawvel, (float)speed);
			}
			m_vel = rawvel;

			m_accel = m_vel;
			m_accel.Normalize();
			m_accel = Vector3.Multiply(m_accel, kAccelScalarFixed);

			if (!m_speedingUp)
			{
				m_accel = Vector3.Multiply(m_accel, -1);
			}
		}

		/// <summary>
		/// Truncates, so a distance of 4.9 becomes 4.
		/// </summary>
		private int GetDist(Vector3 here, Vector3 there)
		{
			return (int)Vector3.Distance(here, there);
		}
		private int GetSpriteFrame(BoardSpace pSpace)
		{
			return pSpace.GetCarSpriteFrame();
		}

		/// <summary>
		/// When the space has a path, PlaceOnPath then replaces m_pos with the path point, so the
		/// world position copied here only stands for spaces without a path. For space 96 the
		/// current path distance is kept.
		/// </summary>
		public void Place(BoardSpace pSpace)
		{
			// Set the position for the camera here it's wrong if it's set within ease2
			if (pSpace.m_id != 11)
			{
				m_pos.X = pSpace.m_WorldPosition.X;
				m_pos.Y = pSpace.m_WorldPosition.Y;
				m_pos.Z = pSpace.m_WorldPosition.Z;
			}
			m_curCarFrame = GetSpriteFrame(pSpace);

			m_pCurrBoardSpace = pSpace;
			m_placed = true;

			m_Path = pSpace.m_CarPath;
			m_Path_new = pSpace.m_CarPath_new;
			if (m_Path != null)
			{
				if (pSpace.m_id != 96)
				{
					m_Distance = pSpace.m_Distance;
				}
				PlaceOnPath();
			}
		}

		/// <summary>
		/// Checks m_Path but samples m_Path_new, so both must be set together. The heading is
		/// derived the same way as in SetupSlide, and fixed headings override it for the listed
		/// spaces.
		/// </summary>
		public void PlaceOnPath()
		{
			if (this.m_Path != null)
			{
				this.m_pos = this.m_Path_new.GetCarPositionOnPath(this.m_Distance);
				Vector3 carDirectionOnPath = this.m_Path_new.GetCarDirectionOnPath(this.m_Distance);
				float pathHeading = (float)Math.Atan2((double)carDirectionOnPath.X, (double)carDirectionOnPath.Z);

				if (pathHeading != -this.m_modelRotation)
				{
					this.m_modelRotation = pathHeading;
				}

				if (this.m_TargetSpace != null && this.m_TargetSpace.m_id == 54 && this.m_Distance < 119f)
				{
					this.m_modelRotation = -1.61f;
				}

				if (this.m_TargetSpace != null && this.m_TargetSpace.m_CarPath != null && this.m_TargetSpace.m_CarPath.m_numPoints == 22 && this.m_TargetSpace.m_id == 97)
				{
					this.m_modelRotation = -1.57f;
				}
			}
		}

		public float GetRotation()
		{
			return m_modelRotation;
		}

		public int GetSpriteFrame()
		{
			return m_curCarFrame;
		}

		/// <summary>
		/// Requires m_Path_new to be set, which happens after Place on a space with a path.
		/// </summary>
		public Vector3 GetCarDirection()
		{
			return m_Path_new.GetCarDirectionOnPath(m_Distance);
		}

		public void PlayStartAnim()
		{
			int spriteFrame = GetSpriteFrame();
			m_startAnimPlaying = true;
		}

		private void PlayStartSmokeAnim()
		{
			m_smokeAnimPlaying = true;
		}

		public void PlayEndAnim()
		{
			SoundManager.Instance.PlaySound(SoundManager.Sounds.eCarStop, false);
			m_endAnimPlaying = true;
		}

		private void PlayEndSmokeAnim()
		{
		}

		/// <summary>
		/// Only stores the texture; Draw applies it to every car mesh.
		/// </summary>
		public void SetColor(Color color, ContentManager content)
		{
			//use static strings instead of string concat here
			String path;

			if (color == Color.BLUE)
			{
				path = "ingame/models/models/textures/car-blue";
			}
			else if (color == Color.RED)
			{
				path = "ingame/models/models/textures/car-red";
			}
			else if (color == Color.YELLOW)
			{
				path = "ingame/models/models/textures/car-orange";
			}
			else
			{
				path = "ingame/models/models/textures/car-green";
			}
			m_carTexture = content.Load<Texture2D>(path);
		}

		/// <summary>
		/// The jump keyframes are copied into new LifeAnimation instances, so this car keeps its
		/// own playback state. Both jumps start stopped.
		/// </summary>
		public void init(int colour, ContentManager content)
		{
			m_carModel = content.Load<Model>("ingame/models/carBlue");
            m_PegModel = content.Load<Model>("ingame/models/peg");

            //Left here because we might want to use the same model for different peg colours later
            LifeAnimation pinkpegJump = content.Load<LifeAnimation>("ingame/anims/pinkpegJump"); ;
            pegAnimation = new LifeAnimation();
            pegAnimation.m_keyFrames = pinkpegJump.m_keyFrames;
            pegAnimation.SetLooped(false);
            pegAnimation.StopAnimation();

            LifeAnimation pinkpegJumpB = content.Load<LifeAnimation>("ingame/anims/pinkpegJumpB");
            pegAnimationB = new LifeAnimation();
            pegAnimationB.m_keyFrames = pinkpegJumpB.m_keyFrames;
            pegAnimationB.SetLooped(false);
            pegAnimationB.StopAnimation();

			pegSpawnAnim = content.Load<LifeAnimation>("ingame/anims/spawnPeg");
			pegSpawnAnim.SetLooped(false);
			pegSpawnAnim.StopAnimation();


			m_boyTexture = content.Load<Texture2D>("ingame/models/models/textures/bluepeg");
            m_girlTexture = content.Load<Texture2D>("ingame/models/models/textures/pinkpeg");

			// Selects the medium tables that Draw and SpawnPeg index.
			m_CarMaxSpeed = 0.003f;
			m_pDrawOrder = m_pegDrawOrderMedium;
			m_pPegCoords = m_pegCoordsMedium;
			m_pPegCoordsStart = m_pegCoordsMediumStart;
			m_pPegCoordsEnd = m_pegCoordsMediumEnd;

			m_startAnimPlaying = false;
		}

		public bool StartAnimFinished()
		{
			return true;
		}

		public bool EndAnimFinished()
		{
			return true;
		}

		public Vector3 GetDrawPos()
		{
			return m_pos;
		}

		/// <summary>
		/// Adds the current frame's centre pair to X and Y; frame 1 shifts the position by (15,
		/// 13).
		/// </summary>
		public Vector3 GetAdjustedCenterPos()
		{
			Vector3 pos = GetDrawPos();

			int frame = GetSpriteFrame() * 2;

			pos.X += m_mediumCenterPoints[frame];

			pos.Y += m_mediumCenterPoints[frame + 1];

			return pos;
		}

		private Vector2 GetAdjustedCenterPos(int spriteFrame)
		{
			Vector2 pos = Vector2.Zero;

			int frame = spriteFrame * 2;

			pos.X += m_mediumCenterPoints[frame];

			pos.Y += m_mediumCenterPoints[frame + 1];

			return pos;
		}

		/// <summary>
		/// Starts the spawn animation for seat idx and returns that seat's coordinates minus the
		/// peg offsets, as X and Z in the car's unrotated frame with Y at 0.
		/// </summary>
		public Vector3 SpawnPeg(int idx)
		{
			pegSpawnAnim.StartAnimation();
			this.m_spawnPeg = true;
			spawnedPegIdx = idx;

			int x = m_pPegCoords[idx * 2];
			int y = m_pPegCoords[idx * 2 + 1];
			x -= m_pegCoordOffsetX;
			y -= m_pegCoordOffsetY;

			return new Vector3(x, 0, y);
		}
        /// <summary>
        /// Each mesh is culled with a bounding sphere moved by its bone translation and m_pos,
        /// ignoring the model's rotation. Visible meshes are drawn alpha-blended with the fade
        /// alpha.
        /// </summary>
        public void Draw(BoundingFrustum boundingFrustum, int boardUlx, int boardUly)
        {
			//I do a check to see if visible or not because we may be testing user cars.
			Matrix[] boneTransforms = new Matrix[m_carModel.Bones.Count];
			m_carModel.CopyAbsoluteBoneTransformsTo(boneTransforms);

			foreach (ModelMesh mesh in m_carModel.Meshes)
			{
				BoundingSphere meshBounds = mesh.BoundingSphere;
				meshBounds.Center = meshBounds.Center + (boneTransforms[mesh.ParentBone.Index].Translation + m_pos);
				if (boundingFrustum.Contains(meshBounds) != ContainmentType.Disjoint)
				{
					foreach (BasicEffect effect in mesh.Effects)
					{
						effect.EnableDefaultLighting();
						effect.AmbientLightColor = new Vector3(0.6f, 0.6f, 0.6f);
						effect.SpecularPower = 20.0f;
						effect.SpecularColor = new Vector3(0.9f, 0.9f, 0.9f);
						effect.Texture = m_carTexture;
						effect.GraphicsDevice.BlendState = BlendState.AlphaBlend;
						effect.Alpha = this.m_alpha;
						effect.World = boneTransforms[mesh.ParentBone.Index] * Matrix.CreateRotationY(m_modelRotation) * Matrix.CreateTranslation(m_pos);
						effect.View = Camera.Instance.GetViewMatrix();
						effect.Projection = Camera.Instance.GetProjectionMatrix();
					}

					mesh.Draw();
				}
			}

			// The driver's occupant array must have at least six entries: -1 means an empty seat,
			// 0 draws the boy texture and any other value draws the girl texture.
			int[] pegs = m_pDriver.getCarOccupants();

			int idx;
			int i = 0;
			int offsetCoordIdx = 0;

			for (idx = 0; idx < 6; ++idx)
			{
				// i stays 0, so coordIdx is just the seat number times two.
				int coordIdx = i + m_pDrawOrder[offsetCoordIdx] * 2;

				int x = m_pPegCoords[coordIdx];
				int y = m_pPegCoords[coordIdx + 1];

				x -= m_pegCoordOffsetX;
				y -= m_pegCoordOffsetY;

				int color = pegs[m_pDrawOrder[offsetCoordIdx]];
				if (color != -1)
				{
					Texture2D tex;
					if (color == 0)
					{
						tex = m_boyTexture;
					}
					else
					{
						tex = m_girlTexture;
					}
					Vector3 pos = Vector3.Zero;
					pos.X += x;
					pos.Z += y;

					// The car's bone transforms are taken again here and indexed with the peg
					// mesh's bone index in the default branch.
					boneTransforms = new Matrix[m_carModel.Bones.Count];
					m_carModel.CopyAbsoluteBoneTransformsTo(boneTransforms);

					foreach (ModelMesh mesh in m_PegModel.Meshes)
					{
						foreach (BasicEffect effect in mesh.Effects)
						{
							effect.EnableDefaultLighting();
							effect.Texture = tex;
							effect.Alpha = m_alpha;

							// The jump rotation is applied at the seat, then the car's heading,
							// then the jump offset in world axes, then the car position, so the
							// jump offset does not turn with the car.
							if (m_pDrawOrder[offsetCoordIdx] == 0 && m_retired)
							{
								effect.World = Matrix.CreateFromQuaternion(m_pegRot) * Matrix.CreateTranslation(pos) * Matrix.CreateRotationY(m_modelRotation) * Matrix.CreateTranslation(m_pegPos) * Matrix.CreateTranslation(m_pos);
							}
							else if (m_pDrawOrder[offsetCoordIdx] == this.spawnedPegIdx && this.m_spawnPeg)
							{
								effect.World = Matrix.CreateFromQuaternion(m_spawnedPegRot) * Matrix.CreateTranslation(pos)
									* Matrix.CreateRotationY(m_modelRotation) * Matrix.CreateTranslation(m_spawnedPegOff) * Matrix.CreateTranslation(m_pos);
							}
							else
							{
								effect.World = boneTransforms[mesh.ParentBone.Index] * Matrix.CreateTranslation(pos) * Matrix.CreateRotationY(m_modelRotation) * Matrix.CreateTranslation(m_pos);
							}
							effect.View = Camera.Instance.GetViewMatrix();
							effect.Projection = Camera.Instance.GetProjectionMatrix();
						}

						mesh.Draw();
					}
				}
				offsetCoordIdx++;
			}
		}

		public void SetPlayer(Player pPlayer)
		{
			m_pDriver = pPlayer;
		}

		/// <summary>
		/// World position of the jumping peg, lifted 50 units on Y.
		/// </summary>
		public Vector3 GetPegPos()
		{
			return m_pegPos + m_pos + new Vector3(0, 50, 0);
		}
	}
}
