/*
 * Represents one particle as a four-vertex textured square that moves in a straight line and can
 * be turned to face the camera. Update advances TTL, Position and all four vertices together.
 * RotateVertices rebuilds the vertices from the unrotated local corners, turns them toward the
 * current camera position, and places them at Position.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameOfLife.Life
{
    public class Particle
    {
        /// <summary>
        /// Holds the unrotated corner offsets in the local XY plane, with side length Size. Because
        /// RotateVertices always transforms these, rotations never build up from one call to the
        /// next.
        /// </summary>
        private Vector3 OriginalPos0;
        private Vector3 OriginalPos1;
        private Vector3 OriginalPos2;
        private Vector3 OriginalPos3;
        public Particle(Vector3 position, Vector3 velocity, float angle, float angularVelocity, float size, int ttl, Vector2 UpLeft, Vector2 UpRight, Vector2 DownLeft, Vector2 DownRight)
        {
            Position = position;
            Velocity = velocity;
            Angle = angle;
            AngularVelocity = angularVelocity;
            Size = size;
            TTL = ttl;

            Initialize(UpLeft, UpRight, DownLeft, DownRight);
        }
        void Initialize(Vector2 UpLeft, Vector2 UpRight, Vector2 DownLeft, Vector2 DownRight)
        {
            // The initial corners stand until RotateVertices first runs. Vertex 0 (UpLeft) is at
            // y+Size, vertex 1 (DownLeft) at z+Size/2, vertex 2 (UpRight) at x+Size and y+Size,
            // and vertex 3 (DownRight) at x+Size and z+Size/2. For example, Size 2 at the origin
            // puts vertex 2 at (2,2,0).
            Vertices = new VertexPositionTexture[4];

            OriginalPos0 = new Vector3(0, Size, 0);
            OriginalPos1 = new Vector3(0, 0, 0);
            OriginalPos2 = new Vector3(Size, Size, 0);
            OriginalPos3 = new Vector3(Size, 0, 0);

            Vertices[0].Position = Position;
            Vertices[0].Position.Y += Size;
            Vertices[0].TextureCoordinate = UpLeft;
            Vertices[1].Position = Position;
            Vertices[1].Position.Z += Size / 2;
            Vertices[1].TextureCoordinate = DownLeft;
            Vertices[2].Position = Position;
            Vertices[2].Position.X += Size;
            Vertices[2].Position.Y += Size;
            Vertices[2].TextureCoordinate = UpRight;
            Vertices[3].Position = Position;
            Vertices[3].Position.X += Size;
            Vertices[3].Position.Z += Size / 2;
            Vertices[3].TextureCoordinate = DownRight;
        }
        public void RotateVertices()
        {
            Vector3 camPos = Camera.Instance.GetPosition();
            // Yaw step: the direction to the camera is flattened onto the XZ plane.
            // Vector3.Backward (0,0,1) is then turned onto it about their cross product, by the
            // angle acos of their dot product. A camera straight along +Z gives an angle of 0.
            Vector3 vectFrom = new Vector3(camPos.X - Position.X, 0, camPos.Z - Position.Z);
            Vector3 vectTo = Vector3.Backward;
            vectFrom.Normalize();
            Vector3 axis2Rotate = Vector3.Cross(vectTo, vectFrom);
            float dotProduct = Vector3.Dot(vectTo, vectFrom);
            Matrix rotationMat = Matrix.Identity;
            rotationMat = Matrix.CreateFromAxisAngle(axis2Rotate, (float)Math.Acos(dotProduct));


            // Pitch step: uses the angle between the flat direction and the full 3D direction to
            // the camera, about +X when the camera is below the particle and about −X otherwise.
            // Because it is multiplied on the left, this tilt applies to the corners before the
            // yaw.
            Vector3 vectTo2 = new Vector3(camPos.X - Position.X, camPos.Y - Position.Y, camPos.Z - Position.Z);
            vectTo2.Normalize();
            dotProduct = Vector3.Dot(vectFrom, vectTo2);
            if (vectTo2.Y < 0)
                rotationMat = Matrix.CreateFromAxisAngle(new Vector3(1, 0, 0), (float)Math.Acos(dotProduct)) * rotationMat;
            else
                rotationMat = Matrix.CreateFromAxisAngle(new Vector3(-1, 0, 0), (float)Math.Acos(dotProduct)) * rotationMat;

            List<Vector3> corners = new List<Vector3>();
            corners.Add(Vector3.Transform(OriginalPos0, rotationMat));
            corners.Add(Vector3.Transform(OriginalPos1, rotationMat));
            corners.Add(Vector3.Transform(OriginalPos2, rotationMat));
            corners.Add(Vector3.Transform(OriginalPos3, rotationMat));

            Vertices[0].Position = corners[0] + Position;
            Vertices[1].Position = corners[1] + Position;
            Vertices[2].Position = corners[2] + Position;
            Vertices[3].Position = corners[3] + Position;
        }

        public Vector3 Position { get; set; }
        public Vector3 Velocity { get; set; }
        public float Angle { get; set; }
        public float AngularVelocity { get; set; }
        public float Size { get; set; }
        public int TTL { get; set; } // Time to live

        /// <summary>
        /// timeStep only shortens TTL. Position and the vertices move by one whole Velocity per
        /// call, whatever the step, so the vertices keep their place relative to Position.
        /// </summary>
        public void Update(int timeStep)
        {
            TTL -= timeStep;

            Position += Velocity;
            Angle += AngularVelocity;
            Vertices[0].Position += Velocity;
            Vertices[1].Position += Velocity;
            Vertices[2].Position += Velocity;
            Vertices[3].Position += Velocity;
        }

        public VertexPositionTexture[] Vertices;
    }
}
