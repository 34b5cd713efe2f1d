/*
 * Draws one model placed at m_pos with rotation m_rot, optionally moved by its own animation each
 * frame. Update must run before Draw to refresh the animation transform. The public Draw overloads
 * pass that transform, or the product of it and a parent's, to a private Draw. The private Draw
 * builds the world matrix, culls meshes against the frustum, and sets each effect's matrices.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameOfLife.Life
{
    /// <summary>
    /// The animated counterpart of LifeModel. It stays at its place (m_pos): its animation moves
    /// and turns it about that place, and a model drawn with a parent (the snowman's hands) also
    /// follows the parent's animation.
    /// </summary>
    public class LifeRiggedModel
    {
        private readonly Model              m_model;
        private readonly LifeAnimation      m_animation;
        /// <summary>
        /// Absolute bone transforms, refilled from the model at every draw.
        /// </summary>
        private readonly Matrix[]           m_transforms;
        public Vector3                      m_pos;
        private readonly Quaternion         m_rot;
        private Vector3                     m_animPos;
        private Quaternion                  m_animRot;
        /// <summary>
        /// Stays the identity when the model has no animation, so Draw then uses only m_rot and
        /// m_pos.
        /// </summary>
        private Matrix                      m_animTransform = Matrix.Identity;

        // Construction.
        public LifeRiggedModel(ModelData modelData, ContentManager content)
        {
            m_model = content.Load<Model>("ingame/models/" + modelData.Name);
            m_transforms = new Matrix[m_model.Bones.Count];
            m_pos = modelData.Pos;
            m_rot = modelData.Rot;

            // An empty Anim name leaves m_animation null, and Update does nothing.
            if (modelData.Anim != "")
            {
                m_animation = content.Load<LifeAnimation>("ingame/anims/" + modelData.Anim);
            }
        }

        // Per-frame update.
        public void Update(int dt)
        {
            if (m_animation != null)
            {
                m_animation.Update(dt, ref m_animPos, ref m_animRot);
                // Rotation is applied before translation, so the model turns about its own origin
                // and is then offset.
                m_animTransform = Matrix.CreateFromQuaternion(m_animRot) * Matrix.CreateTranslation(m_animPos);
            }
        }

        public void Draw(BoundingFrustum boundingFrustum, Matrix ViewMatrix, Matrix ProjMatrix)
        {
            Draw(boundingFrustum, m_animTransform, ViewMatrix, ProjMatrix);
        }

        public void Draw(BoundingFrustum boundingFrustum, LifeRiggedModel parent, Matrix ViewMatrix, Matrix ProjMatrix)
        {
            // The child's animation is applied first, then the parent's, so the child moves within
            // the parent's animated frame.
            Draw(boundingFrustum, m_animTransform * parent.m_animTransform, ViewMatrix, ProjMatrix);
        }

        private void Draw(BoundingFrustum boundingFrustum, Matrix animTransform, Matrix ViewMatrix, Matrix ProjMatrix)
        {
            m_model.CopyAbsoluteBoneTransformsTo(m_transforms);
            // Order: animation, then the model's rotation, then placement at m_pos.
            Matrix world = animTransform * Matrix.CreateFromQuaternion(m_rot) * Matrix.CreateTranslation(m_pos);

            foreach (ModelMesh mesh in m_model.Meshes)
            {
                // Frustum culling, as LifeModel does it.
                BoundingSphere bs = mesh.BoundingSphere;
                // The sphere is moved only by the bone's translation and m_pos. Rotation and
                // animation are not applied to it.
                bs.Center += m_transforms[mesh.ParentBone.Index].Translation + m_pos;
                if (boundingFrustum.Contains(bs) == ContainmentType.Disjoint)
                    continue;

                foreach (Effect effect in mesh.Effects)
                {
                    IEffectLights lights = effect as IEffectLights;
                    if (lights != null)
                        lights.EnableDefaultLighting();
                    // The hard cast requires every effect to implement IEffectMatrices, unlike the
                    // optional lighting cast above.
                    IEffectMatrices matrices = (IEffectMatrices)effect;
                    matrices.World = m_transforms[mesh.ParentBone.Index] * world;
                    matrices.View = ViewMatrix;
                    matrices.Projection = ProjMatrix;
                }
                mesh.Draw();
            }
        }
    }
}
