/*
 * Chooses a loading picture for a group id. It filters the group's picture ids through
 * LoadingPictureExcelManager.check and otherwise falls back to that manager's whole-table pick.
 */
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    public class LoadingPictureGroupExcelManager : Dorvimex.Core.Data.DataWithIDManager<LoadingPictureGroupExcelEntity, string>
    {
        public static LoadingPictureGroupExcelManager Instance = new LoadingPictureGroupExcelManager();

        /// <summary>
        /// Picks a picture from the group's passing entries. An unknown group id, no passing entry,
        /// or a type other than Priority or Random falls back to a random pick over the whole table.
        /// </summary>
        public string getPicture(string id, PlayerDBEntity playerDBEntity)
        {
            LoadingPictureGroupExcelEntity excelEntity = GetDataByID(id);
            if(excelEntity != null)
            {
                List<string> availablePictures = new List<string>();
                // List order is kept, so a Priority group returns the first listed id that passes.
                // For example, with ids A, B and C where only B and C pass, the result is B.
                foreach(string index in excelEntity.pictureIndexList)
                {
                    if(LoadingPictureExcelManager.Instance.check(index, playerDBEntity))
                    {
                        availablePictures.Add(index);
                    }
                }

                string picIndex = string.Empty;
                if (availablePictures.Count == 0)
                {
                    picIndex = string.Empty;
                }
                else if (excelEntity.type == LoadingPictureGroupType.Priority)
                {
                    picIndex = availablePictures[0];
                }
                else if (excelEntity.type == LoadingPictureGroupType.Random)
                {
                    System.Random rd = new System.Random();
                    var randIndex = rd.Next(0, availablePictures.Count);
                    picIndex = availablePictures[randIndex];
                }

                if(picIndex != string.Empty)
                {
                    // picIndex passed check, and check fails for ids missing from the picture
                    // table, so this lookup finds a row.
                    return LoadingPictureExcelManager.Instance.GetDataByID(picIndex).picture;
                }
            }

            // The fallback ignores the group and draws from every passing entry in the picture
            // table. It therefore needs at least one such entry, just as getRandomAllPicture does.
            return LoadingPictureExcelManager.Instance.getRandomAllPicture(playerDBEntity);


        }
    }

    
}
