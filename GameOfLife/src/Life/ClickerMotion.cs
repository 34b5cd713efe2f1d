using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameOfLife.Life
{
    /// <summary>
    /// Moves the spinner's clicker: it bends as a segment border passes and plays a click when it
    /// snaps free.
    /// </summary>
    public class ClickerMotion
    {
        enum EState
        {
            StateContactCw,
            StateContactACw,
            StateNoContact
        }

        const int NUM_SPINNER_SEGMENTS = 10;
        /// <summary>
        /// Ten equal segments of 2π/10, about 0.628 radians each.
        /// </summary>
        const float SPINNER_SEGMENT_SIZE = 2.0f * (float)Math.PI / NUM_SPINNER_SEGMENTS;
        
        float m_PrevAngle;
        float m_LastContactAngle;
        float factor = 4.0f;

        EState m_State;

        float m_clickerAngle;
        Model m_clickerModel = null;
        public float m_colEnd;
        public float m_colStart;
        int m_currSegment;
        public float m_maxdispl;
        Matrix m_rotMatrix;
        float m_segMoveEnd;
        float m_segMoveStart;
        int mode;
        bool spinnerGoingClockwise;

        #region Public Methods

        public ClickerMotion()
        {
            m_PrevAngle = 0.0f;
            m_LastContactAngle = 0.0f;
            m_State = EState.StateNoContact;
        }

        public void Init(ContentManager content)
        {
            // Starts from the spinner's current angle so the first Update sees no movement and
            // does not click.
            m_PrevAngle = GetSpinnerAngle();
            m_LastContactAngle = m_PrevAngle;
            m_State = EState.StateNoContact;

            m_clickerModel = content.Load<Model>("ingame/models/clicker");
            m_rotMatrix = Matrix.Identity;
        }

        public void Draw(BoundingFrustum boundingFrustum, SpriteBatch spriteBatch)
        {
            // Draw the model. A model can have multiple meshes, so loop.
            BoundingSphere bs = m_clickerModel.Meshes[0].BoundingSphere; //currently the model has only 1 mesh
            // Fixed offset where the clicker sits relative to the board; culling and the world
            // matrix both use it.
            Vector3 shiftpos = new Vector3(0.0f,-50.0f,-770.0f);
            
            bs.Center += shiftpos;
            if (boundingFrustum.Contains(bs) != ContainmentType.Disjoint)
            {
                foreach (ModelMesh mesh in m_clickerModel.Meshes)
                {
                    // This is where the mesh orientation is set, as well 
                    // as our camera and projection.
                    foreach (BasicEffect basicEffect in mesh.Effects)
                    {
                        basicEffect.EnableDefaultLighting();
                        basicEffect.World = m_rotMatrix * Matrix.CreateTranslation(shiftpos);
                        basicEffect.View = Camera.Instance.GetViewMatrix();
                        basicEffect.Projection = Camera.Instance.GetProjectionMatrix();
                    }

                    // Draw the mesh, using the effects set above.
                    mesh.Draw();
                }
            }
        }

        public float GetClickerAngle()
        {
           return m_clickerAngle;
        }

        public int GetCurrSegment()
        {
            return m_currSegment;
        }

        public bool IsClockwise()
        {
            return spinnerGoingClockwise;
        }

        public int GetMode()
        {
            return mode;
        }

        public void Update()
        {
            float currentAngle = GetSpinnerAngle();

            // calculate diff and shortest dir angle of arc
            float move = FindShortestAngle(currentAngle, m_PrevAngle);
            // While skipping, contact is reset and the reference angles follow the spinner, so a
            // skip leaves no bend and no click is triggered.
            if (SkipManager.Instance.IsSkipping() == true)
            {
                m_PrevAngle = currentAngle;
                m_LastContactAngle = m_PrevAngle;
                m_State = EState.StateNoContact;
                m_rotMatrix = Matrix.Identity;
            }
            if (move != 0.0f)
            {
                // A negative shortest move means clockwise.
                spinnerGoingClockwise = move < 0.0f;
                
                bool startNearContact = (m_State != EState.StateNoContact);
                // With no existing contact the clicker is assumed to be pushed in the direction
                // the spinner now turns.
                bool startContactClockwise = (startNearContact) ? (m_State == EState.StateContactCw) : spinnerGoingClockwise;
                m_clickerAngle = CalculateMaxDisplacement(m_PrevAngle, currentAngle, spinnerGoingClockwise, startContactClockwise, startNearContact);
                
                if (m_clickerAngle != 0.0f)
                {
                    if (!startNearContact)
                    {
                        m_State = (spinnerGoingClockwise) ? EState.StateContactCw : EState.StateContactACw;
                    }
                }
                else
                {
                    m_State = EState.StateNoContact;
                }
                
                // See if within range of clicking
                const float clickRangeLow = 0.407f;
                const float clickRangeHigh = 0.682f;
                double rot = Math.Abs(FindShortestAngle(currentAngle, m_LastContactAngle));
                // A click sounds once the spinner has turned more than 0.682 radians, a bit over
                // one segment, since the last click, or more than 0.407 radians if contact just
                // ended while still turning the same way.
                if (rot > clickRangeHigh || 
                    (m_State == EState.StateNoContact && startNearContact != false && spinnerGoingClockwise == startContactClockwise && rot > clickRangeLow))
                {
                    m_State = EState.StateNoContact;

                    SoundManager.Instance.PlayClick();

                    m_LastContactAngle = currentAngle;
                }

                // set rotation
                if (m_clickerModel != null)
                {
                    Matrix[] transforms = new Matrix[m_clickerModel.Bones.Count];
                    m_clickerModel.CopyAbsoluteBoneTransformsTo(transforms);
                    // Eases from the model's root bone transform toward the target rotation,
                    // landing 90% of the way there.
                    Matrix cur = transforms[0];
                    Matrix trgt = Matrix.CreateRotationY(-m_clickerAngle);
                    m_rotMatrix = Matrix.Lerp(cur, trgt, 0.9f);
                }

                m_PrevAngle = currentAngle;
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Gives the signed difference in [-π, π]; for example 0.1 minus 6.2 gives about 0.18
        /// rather than -6.1.
        /// </summary>
        float FindShortestAngle(float angle1, float angle2)
        {
            float diff = ClampAngle(angle1 - angle2);

            if (diff >= MathHelper.Pi)
            {
                diff -= MathHelper.TwoPi;
            }

            if (diff <= -MathHelper.Pi)
            {
                diff += MathHelper.TwoPi;
            }

            return diff;
        }

        /// <summary>
        /// Wraps any angle into [0, 2π), negatives included; for example -0.5 gives about 5.78.
        /// </summary>
        public float ClampAngle(float value)
        {
            float quotient = MathHelper.TwoPi;
            float ratio = (float)System.Math.Floor(value / quotient);
            return value - (ratio * quotient);
        }

        /// <summary>
        /// Returns a segment value from 1 to 10; while the clicker is bent it can report the next
        /// or previous segment, wrapping between 10 and 1.
        /// </summary>
        public int GetValuePointedTo()
        {
            int val = Spinner.Instance.GetSpinnerVal();

            if (m_State != EState.StateNoContact)
            {
                double mag = m_PrevAngle % SPINNER_SEGMENT_SIZE;

                // π/10 is half a segment, so this tests which half of the segment the spinner
                // angle is in.
                if (m_State == EState.StateContactCw && mag > MathHelper.Pi / 10.0f)
                {
                    if (val == NUM_SPINNER_SEGMENTS)
                    {
                        val = 1;
                    }
                    else
                    {
                        val = val + 1;
                    }
                }
                else if (m_State == EState.StateContactACw && mag < MathHelper.Pi / 10.0f)
                {
                    if (val == 1)
                    {
                        val = NUM_SPINNER_SEGMENTS;
                    }
                    else
                    {
                        val = val - 1;
                    }
                }
            }

            if (val == 0)
            {
                val = 1;
            }

            if (val > NUM_SPINNER_SEGMENTS)
            {
                val = NUM_SPINNER_SEGMENTS;
            }

            return val;
        }

        float CalculateMaxDisplacement(float ang0, float ang1, bool spinMoveClockwise, bool contactClockwise, bool inContact)
        {
            // The clicker is only touched within the last 47% of a segment for clockwise contact,
            // or the first 47% for anticlockwise contact.
            float clickerZoneSegment = 0.47f;

            // clockwise is defined below as ang0 -> ang1 where ang0 < ang1. We could simplify
            // and talk half as much by swapping ang0 and ang1 for acw rotations
            if (spinMoveClockwise)
            {
                float temp = ang0;
                ang0 = ang1;
                ang1 = temp;
            }

            // take the painted contact area into account by shifting the angles
            // by a small fixed offset against the contact direction
            float segSizeFix = 0.03f;
            float fixAngle = contactClockwise ? -segSizeFix : segSizeFix;
            ang0 = ClampAngle(ang0 + fixAngle);
            ang1 = ClampAngle(ang1 + fixAngle);

            // check all rect areas and pick the most massive one for displacement - this is based
            // on comparing the time when the maximal canvas can be gained and not the square of it
            float maxdispl = 0.0f;
            for (int i = 0; i < NUM_SPINNER_SEGMENTS; ++i)
            {
                float segStart = SPINNER_SEGMENT_SIZE * i;
                float segEnd = segStart + SPINNER_SEGMENT_SIZE;
                
                // Segments have a fixed size; the last one ends exactly at two pi.
                if (i == NUM_SPINNER_SEGMENTS - 1)
                    segEnd = MathHelper.TwoPi;


                // determine max and min angle so that we get the intersection of segment borders and move
                // detected in between last two update calls. Problem of x versus 2 pi + x has to be taken into account
                float ang0z, ang1z;
                int mode;
                // When ang0 is greater than ang1 the move crosses zero, so each segment is clipped
                // against only the piece of the move on its own side of zero.
                if (ang0 <= ang1)
                {
                    ang0z = MathHelper.Max(ang0, segStart);
                    ang1z = MathHelper.Min(ang1, segEnd);
                    mode = 1;
                }
                else
                {
                    // ang0 > ang1
                    if (segStart < ang1)
                    {
                        ang0z = MathHelper.Max(0.0f, segStart);
                        ang1z = MathHelper.Min(ang1, segEnd);

                        mode = 2;
                    }
                    else
                    {
                        ang0z = MathHelper.Max(ang0, segStart);
                        ang1z = MathHelper.Min(MathHelper.TwoPi, segEnd);

                        mode = 3;
                    }
                }

                // if the segment fits the intersect compute the contact data for the contact
                // must also lie within the area defined by the spinner's direction as well
                if (ang0z <= ang1z)
                {
                    float currdispl = 0.0f;

                    // between 0.0 and 1.0 - they define the proportion of paint done on the start and the end of the segment
                    float currcolstart = ConvertValueToNewRange(segStart, segEnd, ang0z, 0.0f, 1.0f);
                    float currcolend = ConvertValueToNewRange(segStart, segEnd, ang1z, 0.0f, 1.0f);

                    if (contactClockwise)
                    {
                        if ((inContact || currcolend == 1.0f) && currcolend > 1.0f - clickerZoneSegment)
                        {
                            currdispl = 1.0f - MathHelper.Max(currcolstart, 1.0f - clickerZoneSegment);
                        }
                    }
                    else
                    {
                        if ((inContact || currcolstart == 0.0f) && currcolstart < clickerZoneSegment)
                        {
                            currdispl = MathHelper.Min(currcolend, clickerZoneSegment);
                        }
                    }

                    // if new max displacement found save the data for debugging purposes
                    if (currdispl > maxdispl)
                    {
                        maxdispl = currdispl;
                        m_currSegment = i;
                        this.mode = mode;
                        m_segMoveStart = ang0z;
                        m_segMoveEnd = ang1z;
                        m_colStart = currcolstart;
                        m_colEnd = currcolend;
                    }
                }
            }

            // place in a global variable for debugging purposes
            m_maxdispl = maxdispl;

            // Normalized so that full contact gives 1, then square-rooted so small overlaps
            // already bend visibly: an overlap of 0.1175 gives 0.25, then 0.5, then about 0.19
            // radians, out of a most of 0.3795.
            maxdispl /= clickerZoneSegment;
            maxdispl = (float)System.Math.Sqrt(maxdispl);
            float factor = 0.3795f;
            float ret = maxdispl * factor;

            // return the scaled displacement, signed by the contact direction
            return contactClockwise ? -ret : ret;
        }

        float ConvertValueToNewRange(float sMin, float sMax, float sVal, float dMin, float dMax)
        {
            // Maps sVal linearly into the new range; this is exact only when dMin is 0, which is
            // the only way it is called here.
            float ret = ((sVal - sMin) / (sMax - sMin)) * dMax + dMin;
            if (ret > dMax) {
                // do not return values slightly above the maximum due to rounding
                ret = dMax;
            }
            return ret;
        }

        public float GetSpinnerAngle()
        {
            // A small fixed offset is applied before wrapping so the spinner angle lines up with
            // the segment borders.
            float angle = Spinner.Instance.GetCurrentAngle();
            // add some displacement to get to normalized value for our shot
            float angleOffset = -0.004f;
            angle = ClampAngle(angle + angleOffset);
            return angle;
        }

        #endregion
    }
}
