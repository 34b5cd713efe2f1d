/*
 * Loads an array of model descriptions from content at the given path, builds one LifeModel per
 * entry, and then passes each frame's update and draw calls on to every built model. LoadAssets
 * must run before Update or DrawGroup, because modelCount stays 0 until then and both loops only
 * visit the first modelCount slots. Before a model is built, an entry named "dollar" may be
 * renamed to a local currency.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Threading;

namespace GameOfLife.Life
{
    public class ModelGroup
    {
        ContentManager m_content;

        public LifeModel[] models = new LifeModel[MAX_NUM_MODELS];
        public ModelData[] modelsData = new ModelData[MAX_NUM_MODELS];
        private int modelCount;
        private const int MAX_NUM_MODELS = 100;
        public int modelDrawn;

        public void LoadAssets(ContentManager content, string directoryPath)
        {
            m_content = content;
            // The loaded array replaces the field's initial 100-slot array, so modelsData.Length
            // is set by the content, not by MAX_NUM_MODELS.
            modelsData = content.Load<ModelData[]>(directoryPath);
            modelCount = 0;
            // modelsData comes from content and may exceed 100 entries, which would overrun the
            // models array.
            while (modelCount < modelsData.Length)
            {
                // The dollar model name is swapped for the local currency by UI culture before the
                // model is built, so the matching asset must exist.
                if (modelsData[modelCount].Name.CompareTo("dollar") == 0)
                {
                    // Cultures not listed keep the name "dollar": for example, "en-US" leaves it
                    // unchanged, while "en-GB" turns it into "pound".
                    switch (Thread.CurrentThread.CurrentUICulture.Name)
                    {
                        case ("en-GB"):
                            {
                                modelsData[modelCount].Name = "pound";
                                break;
                            }
                        case ("fr-FR"):
                            {
                                // French in Canada keeps the dollar.
                                if (LifeEngine.Instance.IsCanada())
                                {
                                    break;
                                }
                                modelsData[modelCount].Name = "euro";
                                break;
                            }
                        case ("de-DE"):
                        case ("it-IT"):
                        case ("es-ES"):
                        case ("pt-PT"):
                            {
                                modelsData[modelCount].Name = "euro";
                                break;
                            }
                    }
                }
                // Each LifeModel is built from the possibly renamed entry, using the same
                // ContentManager that was passed to LoadAssets.
                models[modelCount] = new LifeModel(modelsData[modelCount], content);
                modelCount++;
            }
        }

        /// <summary>
        /// dt is passed unchanged to every built model, in array order.
        /// </summary>
        public void Update(int dt)
        {
            for (int i = 0; i < modelCount;i++ )
            {
                models[i].Update(dt);
            }
        }

        /// <summary>
        /// graphicDevice is not used here; each model receives the frustum first, then the view and
        /// projection matrices.
        /// </summary>
        public void DrawGroup(Matrix ViewMatrix, Matrix ProjMatrix, BoundingFrustum boundingFrustum, GraphicsDevice graphicDevice)
        {
            for (int i = 0; i < modelCount; i++)
            {
                models[i].Draw(boundingFrustum, ViewMatrix, ProjMatrix);
            }

        }

    }
}
