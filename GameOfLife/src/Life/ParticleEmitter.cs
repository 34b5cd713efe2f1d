/*
 * Runs a CPU particle system for four effects: leaves, snow, steam and fireworks. Initialize sets
 * each type's limits and spawn box, builds a quad index buffer and creates the AlphaTestEffect.
 * Update spawns new particles spread across the elapsed time, up to a cap, and then ages the live
 * particles and removes those whose TTL has run out. Draw skips everything when the spawn box is
 * outside the view frustum. Otherwise it draws steam as one batch of indexed 3D quads and the
 * other types as SpriteBatch sprites through the effect. Fireworks emit only while the countdown
 * set by SetTimer stays positive.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameOfLife.Life
{
public class ParticleEmitter
{
    readonly eParticleType EmitterType;
    readonly List<Particle> particles;
    readonly Texture2D texture;
    Vector2 DownLeft;
    Vector2 DownRight;
    /// <summary>
    /// Lower corner of the spawn box. Each axis is passed as the inclusive lower bound of
    /// Random.Next, so it must not exceed EmitterLocationStart on that axis.
    /// </summary>
    Vector3 EmitterLocationEnd;
    Vector3 EmitterLocationStart;
    short[] IndexBuffer;
    Vector3 PosVector;
    Vector2 UpLeft;
    Vector2 UpRight;
    /// <summary>
    /// Time units between spawns inside one Update step.
    /// </summary>
    int generationInterval;
    int maxParticleNumber;
    int maxSize;
    int maxTTL;
    int minSize;
    int minTTL;
    /// <summary>
    /// Built from the spawn corners and used only for frustum culling in Draw.
    /// </summary>
    BoundingBox particleBoundingBox;
    AlphaTestEffect particleEffect;
    VertexPositionTexture[] particleVertices;
    Random random;
    /// <summary>
    /// Countdown reduced by each Update. Only fireworks depend on it.
    /// </summary>
    int timer;
    Vector3 velocity;

    /// <summary>
    /// The spawn corners keep their default zero values unless Initialize sets them (snow and leaf
    /// types) or SetPosition is called later.
    /// </summary>
    public ParticleEmitter(Texture2D texture, eParticleType type)
    {
        this.texture = texture;
        particles = new List<Particle>();
        EmitterType = type;
        Initialize(EmitterType);
    }

    /// <summary>
    /// The spawn box shrinks to the single point `position`. For snow and leaves, Initialize then
    /// replaces it with fixed corners.
    /// </summary>
    public ParticleEmitter(Texture2D texture, eParticleType type, Vector3 position)
    {
        this.texture = texture;
        particles = new List<Particle>();
        EmitterType = type;
        EmitterLocationEnd = position;
        EmitterLocationStart = position;
        Initialize(EmitterType);
    }

    void Initialize(eParticleType type)
    {
        random = new Random();
        // The texture corner coordinates handed to every particle for its quad.
        UpLeft = new Vector2(0, 1);
        UpRight = new Vector2(1, 1);
        DownLeft = new Vector2(0, 0);
        DownRight = new Vector2(1, 0);
        PosVector = new Vector3();
        velocity = new Vector3();
        if (type == eParticleType.Snow)
        {
            maxParticleNumber = 500;
            // Snow spawns in X 1800–5000, Y 100–500 and Z 200–3000, with Start holding the upper
            // bound on each axis.
            EmitterLocationStart = new Vector3( 5000, 500, 3000 );
            EmitterLocationEnd = new Vector3( 1800, 100, 200 );
            minTTL = 2000;
            maxTTL = 3000;
            minSize = 5;
            maxSize = 20;
            generationInterval = 2;
            particleEffect =
                new AlphaTestEffect(SharedGraphicsDeviceManager.Current.GraphicsDevice);
            particleEffect.Alpha = 0.7f;
            particleEffect.Texture = texture; 
        }
        else if (type == eParticleType.Steam)
        {
            maxParticleNumber = 50;
            minTTL = 3000;
            maxTTL = 4000;
            minSize = 50;
            maxSize = 70;
            generationInterval = 1;
            particleEffect =
                new AlphaTestEffect(SharedGraphicsDeviceManager.Current.GraphicsDevice);
            particleEffect.Alpha = 0.5f;
            particleEffect.Texture = texture;
        }
        else if (type == eParticleType.Leaf)
        {
            maxParticleNumber = 70;
            EmitterLocationStart = new Vector3(-1800, 500, 3000);
            EmitterLocationEnd = new Vector3(-5000, 100, 200);
			minTTL = 2000;
			maxTTL = 3000;
			minSize = 4;
			maxSize = 18;
			generationInterval = 2;
			particleEffect =
			new AlphaTestEffect(SharedGraphicsDeviceManager.Current.GraphicsDevice);
			particleEffect.Alpha = 0.7f;
			particleEffect.Texture = texture;
        }
        else if (type == eParticleType.Fireworks)
        {
            maxParticleNumber = 40;
            minTTL = 350;
            maxTTL = 500;
            minSize = 5;
            maxSize = 20;
            generationInterval = 2;
            // A timer of 1 drops to zero or below on the first Update whose timeStep is at least
            // 1, so fireworks emit nothing until SetTimer gives a longer burst.
            timer = 1;
            particleEffect = new AlphaTestEffect(SharedGraphicsDeviceManager.Current.GraphicsDevice);
            particleEffect.Alpha = 0.7f;
            particleEffect.Texture = texture; 
        }
        // Each particle gets 6 indices for two triangles over its 4 vertices. Example: particle 2
        // uses vertices 8–11 and indices 12–17 = 8, 9, 10, 10, 9, 11.
        IndexBuffer = new short[maxParticleNumber * 7];

        for (short i = 0; i < maxParticleNumber; i++)
        {
            short index = (short)(i * 4);
            short curIndex = (short)(i * 6);
            IndexBuffer[curIndex] = index;
            IndexBuffer[curIndex + 1] = (short)(index + 1);
            IndexBuffer[curIndex + 2] = (short)(index + 2);
            IndexBuffer[curIndex + 3] = (short)(index + 2);
            IndexBuffer[curIndex + 4] = (short)(index + 1);
            IndexBuffer[curIndex + 5] = (short)(index + 3);
        }
        // BoundingBox takes (min, max), so End is the minimum corner and Start the maximum.
        particleBoundingBox = new BoundingBox(EmitterLocationEnd,
        EmitterLocationStart);
    }

    /// <summary>
    /// For fireworks, emission continues while this value stays above zero after each Update
    /// subtracts its timeStep.
    /// </summary>
    public void SetTimer(int time)
    {
        this.timer = time;
    }
    
    public void SetPosition(Vector3 pos)
    {
        // With both corners equal, Random.Next(x, x) returns x, so every new particle starts at
        // the integer-truncated pos.
        EmitterLocationStart = pos;
        EmitterLocationEnd = pos;
        particleBoundingBox = new BoundingBox(EmitterLocationEnd,
        EmitterLocationStart);
    }

    public void Update(int timeStep)
    {
        if (timer > 0)
        {
            timer-= timeStep;
        }
        // Types other than fireworks emit on every call. Their timer is still counted down but
        // never read.
        if (EmitterType != eParticleType.Fireworks || timer > 0)
        {
            // Spawns about timeStep / generationInterval particles, rounded up. For example,
            // timeStep 16 with interval 2 gives i = 0, 2, …, 14, which is 8 particles, stopping
            // early once the cap is reached.
            for (int i = 0; i < timeStep; i += generationInterval)
            {
                if (particles.Count >= maxParticleNumber)
                    break;

                if (EmitterType == eParticleType.Steam)
                {
                    // Each steam particle in one step starts 10 units higher than the one before
                    // it (offsets 0, 10, 20, …).
                    particles.Add(GenerateNewParticle(i * 10));
                }
                else
                {
                    particles.Add(GenerateNewParticle());
                }
            }
        }
        for (int i = 0; i < particles.Count; i++)
        {
            particles[i].Update(timeStep);
            if (particles[i].TTL <= 0)
            {
                particles.RemoveAt(i);
                // Stepping back after RemoveAt makes sure the element that shifted into slot i is
                // still checked.
                i--;
            }
        }
    }

    Particle GenerateNewParticle()
    {
        return GenerateNewParticle(0);
    }

    Particle GenerateNewParticle(int yOffest)
    {
        particleVertices = new VertexPositionTexture[4];
        // Random.Next excludes its upper bound, so each coordinate is an integer in [End, Start).
        PosVector.X = random.Next((int)EmitterLocationEnd.X, (int)EmitterLocationStart.X);
        PosVector.Y = random.Next((int)EmitterLocationEnd.Y, (int)EmitterLocationStart.Y)+yOffest;
        PosVector.Z = random.Next((int)EmitterLocationEnd.Z, (int)EmitterLocationStart.Z);

        float angle = 0;
        // Spin rate falls in [−0.1, 0.1).
        float angularVelocity = 0.1f * (float)((random.NextDouble() * 2.0) - 1.0);
        // Because the upper bound is excluded, size never reaches maxSize and life never reaches
        // maxTTL.
        int size = random.Next(minSize, maxSize);
        int life = random.Next(minTTL, maxTTL); 

        // Snow and leaves fall (negative Y). Steam rises at a fixed 4, and fireworks rise by up to
        // 5.
        if (EmitterType == eParticleType.Snow)
        {
            velocity.X = ((float)random.NextDouble() * 1.0f);
            velocity.Y = ((float)random.NextDouble() * -5.5f);
            velocity.Z = ((float)random.NextDouble() * 1.0f);
        }
        else if (EmitterType == eParticleType.Steam)
        {
            velocity.X = ((float)random.NextDouble() * 0.5f);
            velocity.Y = 4f;
            velocity.Z = ((float)random.NextDouble() * 0.5f);
        }
        else if (EmitterType == eParticleType.Leaf)
        {
            velocity.X = ((float)random.NextDouble() * 1.0f);
            velocity.Y = ((float)random.NextDouble() * -5.0f);
            velocity.Z = ((float)random.NextDouble() * 1.0f);
        }
        else if (EmitterType == eParticleType.Fireworks)
        {
            velocity.X = ((float)random.NextDouble() * 2f);
            velocity.Y = ((float)random.NextDouble() * 5f);
            velocity.Z = ((float)random.NextDouble() * 2f);
        }
        // Random signs on X and Z let the sideways drift go either way. Y keeps the sign chosen
        // above.
        if (random.NextDouble() < 0.5)
            velocity.X *= -1.0f;
        if (random.NextDouble() < 0.5)
            velocity.Z *= -1.0f;

        // PosVector and velocity are Vector3 structs, so the particle gets copies and the fields
        // can be reused for the next spawn.
        return new Particle(PosVector, velocity, angle, angularVelocity,
        size, life, UpLeft, UpRight, DownLeft, DownRight);
    }

    public void Draw(Matrix viewMatrix, Matrix projMatrix, BoundingFrustum boundingFrustum, SpriteBatch spriteBatch)
    {
        // Culling tests the spawn box, not the positions particles have since drifted to.
        if (boundingFrustum.Intersects(particleBoundingBox))
        {
            if (EmitterType == eParticleType.Steam)
            {
                particleEffect.View = viewMatrix;
                particleEffect.Projection = projMatrix;
                // All steam quads go into one vertex array for a single draw call. Ten particles
                // give 40 vertices and 20 triangles from the first 60 indices.
                VertexPositionTexture[] AllParticles = new VertexPositionTexture[particles.Count * 4];
                for (int i = 0; i < particles.Count; i++)
                {
                    particles[i].RotateVertices();
                    int index = i * 4;
                    AllParticles[index] = particles[i].Vertices[0];
                    AllParticles[index + 1] = particles[i].Vertices[1];
                    AllParticles[index + 2] = particles[i].Vertices[2];
                    AllParticles[index + 3] = particles[i].Vertices[3];
                }
                foreach (EffectPass pass in particleEffect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    particleEffect.GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionTexture>(PrimitiveType.TriangleList, AllParticles, 0, particles.Count * 4, IndexBuffer, 0, particles.Count * 2);
                }
            }
            else
            {
                // Each particle is moved into view space and flipped in Y. SpriteBatch then draws
                // it with view X/Y as the sprite position and view Z as layer depth. The effect's
                // World matrix flips Y back and projMatrix projects the result, so sprites always
                // face the camera.
                Matrix flip = Matrix.CreateScale(1, -1, 1);
                particleEffect.World = flip;
                particleEffect.View = Matrix.Identity;
                particleEffect.Projection = projMatrix;

                // DepthRead tests sprites against scene depth without writing to it. CullNone
                // keeps the quads visible even though the Y flip reverses their winding.
                spriteBatch.Begin(SpriteSortMode.Deferred, null, null, DepthStencilState.DepthRead, RasterizerState.CullNone, particleEffect);
                for (int i = 0; i < particles.Count; i++)
                {
                    Vector3 pos = Vector3.Transform(particles[i].Position, viewMatrix * flip);
                    // The origin at the texture center makes the rotation by Angle pivot about the
                    // sprite's middle. The scale is the particle's size relative to maxSize.
                    spriteBatch.Draw(texture, new Vector2( pos.X, pos.Y ), new Nullable<Rectangle>(texture.Bounds), Color.White, particles[i].Angle, new Vector2(texture.Bounds.Center.X, texture.Bounds.Center.Y),
                        particles[i].Size / maxSize, SpriteEffects.None, pos.Z);
                }
                spriteBatch.End();

            }
        }
    }

    public enum eParticleType
    {
        Leaf,
        Snow,
        Steam,
        Fireworks
    }
}

}
