/*
 * Loads an array of model data from content, keeps the first entry apart as the snowman hands and
 * wraps the rest in the models list. Each update advances the models and sorts them so the
 * farthest from the camera comes first. Drawing walks that order and remembers the model at the
 * same position as the hands, which becomes the parent when the hands are drawn. DrawGroup
 * therefore has to run before DrawSnowmanHands.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.IO.IsolatedStorage;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Graphics;


namespace GameOfLife.Life
{
	public class RiggedModelGroup
	{	
		private const int MAX_NUM_MODELS = 150;
		
		ContentManager m_content;

		public List<LifeRiggedModel> models = new List<LifeRiggedModel>();
		public ModelData[] modelsData = new ModelData[MAX_NUM_MODELS];

		int modelCount = 0;
		
		LifeRiggedModel snowmanHands;
		LifeRiggedModel snowmanParent;
		
		public void LoadAssets(ContentManager content, string directoryPath)
		{
			m_content = content;
			modelsData = content.Load<ModelData[]>(directoryPath);
			// Entry 0 is the hands, so modelCount ends at Length - 1; for example, 12 entries give
			// 11 models.
			snowmanHands = new LifeRiggedModel(modelsData[0],content);
			
			modelCount = 0;
			while(modelCount < modelsData.Length - 1)
			{
				models.Add(new LifeRiggedModel(modelsData[modelCount + 1], content));
				modelCount++;
			}
		}
		
		public void Update(int dt)
		{
			Vector3 camPos = Camera.Instance.GetPosition();
			
			for(int i = 0; i < modelCount; i++)
			{
				models[i].Update(dt);
			}
			
			models.Sort(
				(LifeRiggedModel m1, LifeRiggedModel m2) => 
			{
				// m2 is compared with m1, so the list is sorted by descending distance from the
				// camera.
				return ( Vector3.Distance(camPos, m2.m_pos).CompareTo(Vector3.Distance(camPos, m1.m_pos)) );
			}
			);
		}
		
		public void DrawGroup(Matrix ViewMatrix, Matrix ProjMatrix, BoundingFrustum boundingFrustum, GraphicsDevice graphicDevice)
		{
			for(int i = 0; i < modelCount; i++)
			{
				models[i].Draw(boundingFrustum, ViewMatrix, ProjMatrix);
				if(models[i].m_pos == snowmanHands.m_pos)
				{
					snowmanParent = models[i];
				}
			}
		}
		
		public void DrawSnowmanHands(Matrix ViewMatrix, Matrix ProjMatrix, BoundingFrustum boundingFrustum, GraphicsDevice graphicDevice)
		{
			snowmanHands.Draw(boundingFrustum, snowmanParent, ViewMatrix, ProjMatrix);
		}
	}
}
