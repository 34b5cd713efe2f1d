/*
 * Loads and draws one placed 3D prop. The constructor loads its model, an optional animation,
 * butterfly flip-book textures and a logo texture chosen by culture from content. Update advances
 * the animation and the butterfly frame, and Draw culls each mesh against the frustum and sets up
 * its effect before drawing it. Position and rotation live in m_pos and m_rot: the animation
 * rewrites them by reference in Update, and Draw reads them to build world matrices. PNPPlayerInfo
 * is a separate holder for up to four players' character and colour picks. Draw needs the model
 * that the loading constructor sets.
 */
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameOfLife.Life
{
    /// <summary>
    /// Holds player setup data in two arrays of four slots each; m_numPlayers starts at zero and is
    /// kept separately from the array lengths.
    /// </summary>
    public class PNPPlayerInfo
    {
        public int 						m_numPlayers        = 0;
        public Player.Character[ ]      m_characterChoices  = new Player.Character[4];
        public int[]                    m_colorChoices      = new int[4];

        public PNPPlayerInfo()
        {
        }
    }

    public class LifeModel
    {
        // Misc declarations.

        private readonly string             m_name              = "";
        /// <summary>
        /// When true, Draw casts every effect of the model to AlphaTestEffect instead of
        /// BasicEffect and skips the lighting flags; the value comes from the model data.
        /// </summary>
        private readonly bool			    alpha				= false;
        private Texture2D					lifeTexture			= null;
        /// <summary>
        /// Eight flip-book frames. They are filled only for the butterflyBlue and butterflyRed
        /// models and indexed by the integer part of m_activeButterflyFrame.
        /// </summary>
        private readonly Texture2D[]		butterflyTextures	= new Texture2D[8];
        private readonly LifeAnimation		m_animation    		= null;
        private readonly Model              m_model 			= null;
        /// <summary>
        /// Taken from the first mesh part's effect on the first butterfly Update and kept, so later
        /// updates only swap its texture.
        /// </summary>
        private AlphaTestEffect				butterflyEffect		= null;
        /// <summary>
        /// Grows by 0.5 per Update and wraps to zero, so it ranges from 0.0 to 7.0.
        /// </summary>
        private float                       m_activeButterflyFrame = 0.0f;
        private Vector3                     m_pos;
        private Quaternion                  m_rot;
        /// <summary>
        /// Draw checks these flags in the order custom, board, life, so only the first true one
        /// takes effect.
        /// </summary>
        private readonly bool				m_useBoardLight		= false;
        private readonly bool				m_useCustomLight	= false;
        private readonly bool               m_useLifeLight      = false;

        // Construction.
        public LifeModel()
        {
            
        }
        // Construction.
        public LifeModel (ModelData modelData, ContentManager content)
        {
            m_name = modelData.Name;
            // The model name is also the asset name under ingame/models, and it later selects the
            // butterfly behaviour in Update.
            m_model = content.Load<Model>("ingame/models/" + m_name);
            m_pos = modelData.Pos;
            m_rot = new Quaternion();
            m_useCustomLight = modelData.CustomLight;
            m_useBoardLight = modelData.BoardLight;
            m_useLifeLight = modelData.LifeLight;
            alpha = modelData.alpha;

            // An empty Anim string leaves m_animation null, so Update never moves or turns this
            // model.
            if (modelData.Anim != "")
            {
                m_animation = content.Load<LifeAnimation>("ingame/anims/" + modelData.Anim);
            }
            else
            {
                m_animation = null;
            }

            if ( m_name.CompareTo("butterflyBlue") == 0 )
            {
                // Asset suffixes run 1 to 8 while array slots run 0 to 7, hence the i-1.
                for (int i=1; i<9; i++)
                {
                    butterflyTextures[i-1] = content.Load<Texture2D>("ingame/models/models/textures/butterflyTextures/butterflyBlue"+i);
                }                        
            }
            else if ( m_name.CompareTo("butterflyRed") == 0 )
            {
                for (int i=1; i<9; i++)
                {
                    butterflyTextures[i-1] = content.Load<Texture2D>("ingame/models/models/textures/butterflyTextures/butterflyRed"+i);
                }                        
            }

            // Picks the logo texture from the UI culture name. Both Spanish cultures share one
            // texture, and any culture not listed gets the default life texture.
            switch (Thread.CurrentThread.CurrentUICulture.Name)
            {
            case "fr-FR":       // French (France)
                lifeTexture = content.Load<Texture2D>("ingame/models/models/textures/lifeLogoFrance");
                break;
            case "de-DE":       // German (Germany)
                lifeTexture = content.Load<Texture2D>("ingame/models/models/textures/lifeLogoGerman");
                break;
            case "es-ES":       // Spanish (Spain)
            case "es-CO":       // Spanish (Colombia)
                lifeTexture = content.Load<Texture2D>("ingame/models/models/textures/lifeLogoSpain");
                break;
            case "ru-RU":       // Russian (Russia)
                lifeTexture = content.Load<Texture2D>("ingame/models/models/textures/lifeLogoRussian");
                break;
            case "ko-KR":       // Korean (Korea)
                lifeTexture = content.Load<Texture2D>("ingame/models/models/textures/lifeLogoKorean");
                break;
            default:            // English (United States)
                lifeTexture = content.Load<Texture2D>("ingame/models/models/textures/life");
                break;
            }
        }

        // Per-frame update.
        public void Update(int dt)
        {
            // The frame advances a fixed half step per call whatever dt is. The values 0.0, 0.5,
            // ... 7.0 map to textures 0 to 7, two calls each, except 7.0, which shows once because
            // the next step reaches 7.5 and resets to 0.
            m_activeButterflyFrame += 0.5f;
            if ( m_activeButterflyFrame > 7.0f )
            {
                m_activeButterflyFrame = 0.0f;
            }

            // Update any animation.
            if (m_animation != null)
            {
                // The animation writes position and rotation back through the refs, so the next
                // Draw uses the new pose.
                m_animation.Update(dt, ref m_pos, ref m_rot);
            }

            if ( ( m_name.CompareTo("butterflyBlue") == 0 ) || ( m_name.CompareTo("butterflyRed") == 0 ) )
            {
                if (butterflyEffect == null)
                {
                    butterflyEffect = (m_model.Meshes[0].MeshParts[0].Effect as AlphaTestEffect);
                }

                // Swaps the texture on every Update so the wings animate from the preloaded
                // frames.
                butterflyEffect.Texture = butterflyTextures[(int)m_activeButterflyFrame];
            }
        }

        public Vector3 GetPos()
        {
            return m_pos;
        }

        public void SetPos(Vector3 pos)
        {
            m_pos = pos;
        }

        // Draw follows.
        public void Draw(BoundingFrustum boundingFrustum, Matrix ViewMatrix, Matrix ProjMatrix)
        {
            // Absolute bone transforms give each mesh's placement within the model; they are
            // recomputed on every Draw.
            Matrix[] transforms = new Matrix[m_model.Bones.Count];
            m_model.CopyAbsoluteBoneTransformsTo(transforms);

            // Draw the model. A model can have multiple meshes, so loop.
            for (int i=0; i<m_model.Meshes.Count; i++)
            {
                // Do frustum culling.
                BoundingSphere bs = m_model.Meshes[i].BoundingSphere;
                // The culling sphere is moved by the parent bone's translation plus m_pos before
                // the frustum test, and meshes wholly outside are not drawn.
                bs.Center += transforms[m_model.Meshes[i].ParentBone.Index].Translation + m_pos;

                if (boundingFrustum.Contains(bs) != ContainmentType.Disjoint)
                {
                    // This is where the mesh orientation is set, as well
                    // as our camera and projection.
                    for (int j=0; j<m_model.Meshes[i].Effects.Count; j++)
                    {
                        if (alpha)
                        {
                            AlphaTestEffect basicEffect = m_model.Meshes[i].Effects[j] as AlphaTestEffect;

                            // With alpha testing, each pixel's alpha is compared against 128 to
                            // decide whether it is drawn, which gives hard-edged cutouts rather
                            // than blending.
                            basicEffect.ReferenceAlpha = 128;
                            basicEffect.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);
                            // The world matrix applies the bone transform, then the model
                            // rotation, then the move to m_pos, so the model turns about its own
                            // origin before it is placed.
                            basicEffect.World = transforms[m_model.Meshes[i].ParentBone.Index] * Matrix.CreateFromQuaternion(m_rot) * Matrix.CreateTranslation(m_pos) ;
                            basicEffect.View = ViewMatrix;
                            basicEffect.Projection = ProjMatrix;
                        }
                        else
                        {
                            BasicEffect basicEffect = m_model.Meshes[i].Effects[j] as BasicEffect;

                            if ( m_useCustomLight )
                            {
                                // Custom light starts from the default three-light rig, then sets
                                // all three directional lights and the ambient term to full white.
                                basicEffect.EnableDefaultLighting();
                                basicEffect.DirectionalLight0.Enabled = true;
                                basicEffect.DirectionalLight1.Enabled = true;
                                basicEffect.DirectionalLight2.Enabled = true;
                                basicEffect.DirectionalLight0.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);
                                basicEffect.DirectionalLight1.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);
                                basicEffect.DirectionalLight2.DiffuseColor = new Vector3(1.0f, 1.0f, 1.0f);

                                basicEffect.AmbientLightColor = new Vector3(1.0f, 1.0f, 1.0f);
                                basicEffect.LightingEnabled = true;
                            }
                            else if ( m_useBoardLight )
                            {
                                // Board and life lighting change only the ambient term, to 0.77
                                // and 0.40 grey respectively, and keep the effect's existing
                                // directional lights.
                                basicEffect.AmbientLightColor = new Vector3(0.77f, 0.77f, 0.77f);
                                basicEffect.LightingEnabled = true;
                            }
                            else if (m_useLifeLight)
                            {
                                basicEffect.AmbientLightColor = new Vector3(0.40f,0.40f,0.40f);
                                basicEffect.LightingEnabled=true;
                            }
                            else
                            {
                                basicEffect.EnableDefaultLighting();
                            }

                            // Any mesh whose name contains life gets the localized logo chosen in
                            // the constructor.
                            if (m_model.Meshes[i].Name.Contains("life"))
                            {
                                basicEffect.Texture = lifeTexture;
                            }

                            // The blend state is set on the shared device and stays in effect for
                            // whatever is drawn afterwards.
                            basicEffect.GraphicsDevice.BlendState=BlendState.AlphaBlend;
                            basicEffect.World = transforms[m_model.Meshes[i].ParentBone.Index] * Matrix.CreateFromQuaternion(m_rot) * Matrix.CreateTranslation(m_pos) ;
                            basicEffect.View = ViewMatrix;
                            basicEffect.Projection = ProjMatrix;
                        }
                    }
                    m_model.Meshes[i].Draw();
                }
            }
        }
    }
}
