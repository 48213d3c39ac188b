/*
 * Picks scene loading entries from the loaded rows: either one random text entry, or every entry
 * marked for random backgrounds.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;


namespace Dorvimex.Game.Entity
{
    public class SceneLoadingExcelManager : DataWithIDManager<SceneLoadingExcelEntity, int>
    {
        public static SceneLoadingExcelManager Instance = new SceneLoadingExcelManager();

        /// <summary>
        /// Gathers the rows with isRandom and picks one uniformly with Random.Next, whose upper
        /// bound is exclusive, so with three candidates the index is 0, 1 or 2. With no candidates
        /// it returns a new blank entity rather than null, with id 0 and null strings.
        /// </summary>
        public SceneLoadingExcelEntity getSceneLoadingText()
        {
            SceneLoadingExcelEntity entity = new SceneLoadingExcelEntity();
            List<SceneLoadingExcelEntity> data = GetList;
            List<SceneLoadingExcelEntity> dataRandomOnly = new List<SceneLoadingExcelEntity>();
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].isRandom)
                {
                    dataRandomOnly.Add(data[i]);
                }
            }

            if (dataRandomOnly.Count > 0)
            {
                int index = 0;
                var rand = new Random();
                index = rand.Next(0, dataRandomOnly.Count);
                entity = dataRandomOnly[index];
            }
            return entity;
        }

        /// <summary>
        /// Returns a new list of the rows flagged isBackgroundRandom, in table order; the list is
        /// empty when no row is flagged.
        /// </summary>
        public List<SceneLoadingExcelEntity> getAvailable()
        {
            List<SceneLoadingExcelEntity> data = new List<SceneLoadingExcelEntity>();
            List<SceneLoadingExcelEntity> forRandom = GetList;
            for (int i = 0; i < forRandom.Count; i++)
            {
                if (forRandom[i].isBackgroundRandom)
                {
                    data.Add(forRandom[i]);
                }
            }
            return data;
        }
    }
}
