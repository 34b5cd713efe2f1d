/*
 * Holds content-pipeline data for placed models, board paths and keyframed animations, read from
 * XML through the XNA ContentSerializer attributes. LifeAnimation walks its key frame list on each
 * Update, blending position and rotation between the current key frame and the next, and writes
 * the result into the caller's variables. Curve3D keeps three XNA Curve objects keyed by distance
 * so a 3D point can be read anywhere along a path. CBoardSpline pairs a line path and a NURBS path
 * with a starting square, and CBoardSplineList gathers the splines into one flattened collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace GameOfLife.Life
{
    /// <summary>
    /// One placed model: name, position, animation name and optional light and alpha flags; fields
    /// marked Optional may be absent from the XML and then keep their default, so a missing Rot is
    /// an all-zero quaternion rather than Identity.
    /// </summary>
    public class ModelData
    {
        public string Name;
        public Vector3 Pos;

        [ContentSerializer(Optional = true)]
        public Quaternion Rot;
        public string Anim;

        [ContentSerializer(Optional = true)]
        public bool CustomLight;
        [ContentSerializer(Optional = true)]
        public bool BoardLight;
        [ContentSerializer(Optional = true)]
        public bool LifeLight;

        [ContentSerializer(Optional = true)]
        public bool alpha;   
     }



    /// <summary>
    /// The constructor creates both path objects, so GetPath and GetNurb return a non-null object
    /// on an instance built in code.
    /// </summary>
    public class CBoardSpline
    {

        public CBoardSpline()
        {
            m_line = new CIwPathLine();
            m_nurb = new CIwPathNurbs();
        }

        #region methods

        public int GetStartSpace()
        {
            return m_startSquare;
        }
        
        public CIwPathLine GetPath()
        {
            return m_line;
        }

        public CIwPathNurbs GetNurb()
        {
            return m_nurb;
        }

        #endregion


        /// <summary>
        /// ElementName maps each field to its XML element name; startSquare is required, while the
        /// Item and Line paths may be left out.
        /// </summary>
        [ContentSerializer( ElementName="name")]
        public string name;
        [ContentSerializer( Optional = true, ElementName = "Item" )]
        public CIwPathNurbs m_nurb;
        [ContentSerializer( Optional = true, ElementName = "Line" )]
        public CIwPathLine m_line;

        [ContentSerializer( ElementName="startSquare" )]
        public int m_startSquare;
    };

    
    /// <summary>
    /// Plays the key frames in order, one pair at a time; Update reads frame m_currFrame+1, so the
    /// list needs at least two key frames.
    /// </summary>
    public class LifeAnimation
    {
        public string skeleton;
        /// <summary>
        /// Duration in seconds of the current key frame pair; zero means that pair has not been
        /// loaded yet.
        /// </summary>
        private double m_frameTime;

        [ContentSerializer( ElementName = "KeyFrames" )]
        public List<LifeAnimKeyFrame> m_keyFrames;

        private double m_timeLine;

        private double currentInterpTime;
        private Vector3 m_currFrameStartPos;
        private Vector3 m_currFrameEndPos;
        private Vector4 m_currFrameStartRot;
        private Vector4 m_currFrameEndRot;
        private Vector4 rotVector;
        private int m_currFrame;
        private bool m_looped;
        private bool m_finished;
        private bool m_started;

        #region methods 

        public LifeAnimation()
        {
            m_timeLine = 0;
            m_currFrame = 0;
            m_frameTime = 0;
            
            m_currFrameEndPos = Vector3.Zero;
            m_currFrameStartPos = Vector3.Zero;
            m_currFrameEndRot = Vector4.Zero;
            m_currFrameStartRot = Vector4.Zero;
      
            // A new animation plays on the first Update without a StartAnimation call, and loops
            // unless SetLooped(false) is called.
            m_looped = true;
            m_finished = false;
            m_started = true;

            
        }

        public bool IsFinished()
        {
            return m_finished;
        }
        public bool IsStarted()
        {
            return m_started;
        }

        public void SetLooped( bool looped)
        {
            m_looped = looped;
        }
        
        /// <summary>
        /// Rewinds to the first key frame; clearing m_frameTime makes the next Update load the
        /// first pair again.
        /// </summary>
        public void StartAnimation()
        {
            m_started = true;
            m_finished = false;

            m_currFrame = 0;
            m_timeLine = 0;
            m_frameTime = 0;

          }

        /// <summary>
        /// Only pauses: frame and timeline are kept, so a later Update resumes where it stopped,
        /// while StartAnimation restarts from frame 0.
        /// </summary>
        public void StopAnimation()
        {
            m_started = false;
        }

        /// <summary>
        /// dt is in milliseconds and key frame times are in seconds. Example: frames at 0.0 and 0.5
        /// with dt 100 give m_timeLine 0.1 and a blend factor of 0.2.
        /// </summary>
        public void Update(int dt, ref Vector3 pos, ref Quaternion rot)
        {
            if (!m_started)
                return;
            if (m_finished)
                return;

            if (m_frameTime == 0)
            {
                m_currFrameStartPos = m_keyFrames[m_currFrame].pos;
                m_currFrameEndPos = m_keyFrames[m_currFrame + 1].pos;

                m_currFrameStartRot = m_keyFrames[m_currFrame].rot;
                m_currFrameEndRot = m_keyFrames[m_currFrame + 1].rot;

                m_frameTime = m_keyFrames[m_currFrame + 1].time - m_keyFrames[m_currFrame].time;
            }

            m_timeLine += dt/1000.0;
            currentInterpTime = m_timeLine/m_frameTime;

            pos = Vector3.Lerp(m_currFrameStartPos, m_currFrameEndPos, (float)currentInterpTime);
            rotVector = Vector4.Lerp(m_currFrameStartRot, m_currFrameEndRot, (float)currentInterpTime);

            // Key frame rotations are stored as (w, x, y, z) in a Vector4, so the components are
            // shifted into the Quaternion's fields.
            rot.W = rotVector.X;
            rot.X = rotVector.Y;
            rot.Y = rotVector.Z;
            rot.Z = rotVector.W;

            // Once the pair is done, the next pair is loaded and the timeline restarts at 0, so
            // time past the end of the pair is dropped. With 3 key frames, frame 2 reaches Count-1
            // and either wraps to 0 or ends the animation.
            if (currentInterpTime >= 1.0)
            {
                m_currFrame++;
                if (m_currFrame >= m_keyFrames.Count - 1)
                {
                    if (m_looped)
                    {
                        m_currFrame = 0;
                    }
                    else
                    {
                        // A finished animation returns at once from later Updates, and pos and rot
                        // keep the last values written.
                        m_finished = true;
                        m_started = false;
                        return;
                    }
                }

                m_timeLine = 0;
                m_currFrameStartPos = m_keyFrames[m_currFrame].pos;
                m_currFrameEndPos = m_keyFrames[m_currFrame + 1].pos;

                m_currFrameStartRot = m_keyFrames[m_currFrame].rot;
                m_currFrameEndRot = m_keyFrames[m_currFrame + 1].rot;

                m_frameTime = m_keyFrames[m_currFrame + 1].time - m_keyFrames[m_currFrame].time;

            }

        }

        #endregion 

    };

   
    /// <summary>
    /// Distance along a path is the curve position for all three axes; Linear pre and post loops
    /// carry the curve past its first and last keys along a straight line.
    /// </summary>
    public class Curve3D
    {
        public Curve curveX = new Curve();
        public Curve curveY = new Curve();
        public Curve curveZ = new Curve();

        /// <summary>
        /// Counts AddPoint calls.
        /// </summary>
        public int m_numKeys { get; set; }


        public Curve3D()
        {
            this.curveX.PostLoop = CurveLoopType.Linear;
            this.curveY.PostLoop = CurveLoopType.Linear;
            this.curveZ.PostLoop = CurveLoopType.Linear;

            this.curveX.PreLoop = CurveLoopType.Linear;
            this.curveY.PreLoop = CurveLoopType.Linear;
            this.curveZ.PreLoop = CurveLoopType.Linear;
            m_numKeys = 0;
        }

        /// <summary>
        /// Call after all points are added. Each key's tangents come from its two neighbours, and
        /// an end key stands in for its own missing neighbour. The Y and Z curves are read with
        /// indices from curveX, which works because AddPoint adds to all three together.
        /// </summary>
        public void SetTangents()
        {
          
            for (int i = 0; i < curveX.Keys.Count; i++)
            {
                int prev = i - 1;
                if (prev < 0)
                    prev = i;

                int next = i + 1;
                if (next == curveX.Keys.Count )
                    next = i;

                CurveKey p = curveX.Keys[prev];
                CurveKey n = curveX.Keys[next];
                
                CurveKey c = curveX.Keys[i];
                SetCurveKeyTangent(ref p, ref c , ref n);                
                curveX.Keys[i] = c;

                p = curveY.Keys[prev];
                n = curveY.Keys[next];
                c = curveY.Keys[i];
                SetCurveKeyTangent(ref p, ref c, ref n);
                curveY.Keys[i] = c;

                p = curveZ.Keys[prev];
                n = curveZ.Keys[next];
                c = curveZ.Keys[i];
                SetCurveKeyTangent(ref p, ref c, ref n);
                curveZ.Keys[i] = c;
            }
        }

        /// <summary>
        /// Spreads the slope between the neighbours over each side of the key by that side's
        /// spacing. Example: prev (0, 0), cur (1, ?), next (3, 6) give dt 3 and de 6, so TangentIn
        /// = 6*1/3 = 2 and TangentOut = 6*2/3 = 4. A single key has prev == next, so de is 0 and
        /// both tangents are 0.
        /// </summary>
        private static void SetCurveKeyTangent(ref CurveKey prev, ref CurveKey cur, ref CurveKey next)
        {
            float dt = next.Position - prev.Position;
            float de = next.Value - prev.Value;
            if (Math.Abs(de) < float.Epsilon)
            {
                cur.TangentIn = 0;
                cur.TangentOut = 0;
                return;
            }

            cur.TangentIn = de * (cur.Position - prev.Position) / dt;
            cur.TangentOut = de * (next.Position - cur.Position) / dt;
        }
        
        /// <summary>
        /// Adds the same distance as a key on all three axis curves, which keeps their keys lined
        /// up by index.
        /// </summary>
        public void AddPoint(Vector3 point, float distance )
        {
            this.curveX.Keys.Add(new CurveKey(distance, point.X ));
            this.curveY.Keys.Add(new CurveKey(distance, point.Y ));
            this.curveZ.Keys.Add(new CurveKey(distance, point.Z ));
            m_numKeys += 1;
        }

        public Vector3 GetPoint(int p)
        {
            return new Vector3(this.curveX.Keys[p].Value, curveY.Keys[p].Value, curveZ.Keys[p].Value);
        }

        public Vector3 GetPointOnCurve( float distance )
        {
            // Each axis is evaluated on its own at the same distance, using the tangents set by
            // SetTangents.
            return new Vector3 {X = this.curveX.Evaluate(distance), Y = this.curveY.Evaluate(distance), Z = this.curveZ.Evaluate(distance)};
        }


    };

    
    public class CIwPathNurbs
    {
        [ContentSerializer(ElementName = "numPoints")]
        public int m_numPoints { get; set; }

        public List<Pos> Points = new List<Pos>();
        public float[] Length = new float[0];

        /// <summary>
        /// Sum of the Length array; -1 means not yet computed.
        /// </summary>
        private float m_Length;

        #region methods

      
        public CIwPathNurbs()
        {
            this.Points = new List<Pos>();
            m_Length = -1.0f;

            
        }

        /// <summary>
        /// Sums the segment lengths on the first call and caches the total, so later changes to
        /// Length are not reflected.
        /// </summary>
        public float GetLength()
        {
            if (m_Length == -1.0f)
            {
                m_Length = 0;
                int noSegs = Length.GetLength(0);
                for (int i = 0; i < noSegs; i++)
                    m_Length += Length[i];
            }
            return m_Length;
        }

        private Vector3 GetPoint(int p)
        {
            return Points[p].p;
        }


        public void CalcPointAtDist( float distance, out Vector3 pos, out Vector3 dir )
        {
            pos = Vector3.Zero;
            dir = Vector3.Zero;

            // Distances at or past the end clamp to the last point, with the direction of the last
            // segment; with a single point, dir stays zero.
            if ( distance >= m_Length )
            {
                pos = GetPoint( m_numPoints-1 );
                if (m_numPoints > 1)
                {
                    dir = GetPoint( m_numPoints-1) - GetPoint( m_numPoints-2);
                    dir.Normalize();
                }
                return;
            }

            // Distances at or before the start clamp to point 0, facing toward point 1.
            if (distance <= 0)
            {
                pos = GetPoint(0);
                if (m_numPoints > 1)
                {
                    dir = GetPoint(1) - GetPoint(0);
                    dir.Normalize();
                }
                return;
            }

            int startPoint = m_numPoints - 1;
            
            int segmentId = 0;
            int cnt = startPoint;
            int p = 0;
            while (cnt-- > 0)
            {
                segmentId++;
                p++;
                if (p >= (m_numPoints-1))
                    p = 0;
            }
        }

        #endregion


        #region structs

        public struct Pos
        {
            public Vector3 p;
        };
        
        public struct Segment
        {
            public int m_pos;
            public int m_length;
        };

        #endregion


    };

    public class CBoardSplineList
    {
        /// <summary>
        /// FlattenContent puts the splines directly under the parent element, each one as an Item
        /// element.
        /// </summary>
        [ContentSerializer(Optional = true, FlattenContent=true, CollectionItemName="Item")]
        public List<CBoardSpline> m_splines;
        
    }

    /// <summary>
    /// One animation key: time in seconds from the start, position, and rotation stored as (w, x,
    /// y, z).
    /// </summary>
    public class LifeAnimKeyFrame
    {
        public double time;
        public string bone;

        public Vector3 pos;
        public Vector4 rot;

    }

    public class CIwPathLine
    {
        [ContentSerializer(ElementName = "numPoints")]
        public int m_numPoints { get; set; }

        public List<Pos> Points = new List<Pos>();
        public float[] Length = new float[0];


        /// <summary>
        /// Recomputes the total on every call by adding each entry of Length; an empty array gives
        /// 0.
        /// </summary>
        public float GetLength()
        {
            float len = 0;
            int noSegs = Length.GetLength(0);
            for (int i = 0; i < noSegs; i++)
                len += Length[i];
            return len;
        }

        public void CalcPointAtDist(int distance, out Vector3 pos, out Vector3 dir)
        {
            pos = Vector3.Zero;
            dir = Vector3.Zero;
        }

        public CIwPathLine()
        {
            this.Points = new List<Pos>();
        }

        public struct Pos
        {
            public Vector3 p;
        };

       
    };

   


}
