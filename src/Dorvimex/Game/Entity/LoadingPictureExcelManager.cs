/*
 * Chooses loading-screen pictures from the loading picture table, keeping only entries whose
 * condition the player still meets. check is the shared filter, and the group manager uses it too.
 */
using System.Collections.Generic;

namespace Dorvimex.Game.Entity
{
    public class LoadingPictureExcelManager : Dorvimex.Core.Data.DataWithIDManager<LoadingPictureExcelEntity, string>
    {
        public static LoadingPictureExcelManager Instance = new LoadingPictureExcelManager();

        /// <summary>
        /// Collects the picture of every entry that passes check, then picks one of them at random.
        /// At least one entry must pass: with an empty list, Next(0, 0) returns 0 and list[0]
        /// throws.
        /// </summary>
        public string getRandomAllPicture(PlayerDBEntity playerDBEntity)
        {
            List<string> list = new List<string>();
            foreach(LoadingPictureExcelEntity entity in m_list){
                if(check(entity.id, playerDBEntity)){
                    list.Add(entity.picture);
                }
            }
            System.Random rd = new System.Random();
            var randIndex = rd.Next(0, list.Count);
            return list[randIndex];
        }

        /// <summary>
        /// Unknown ids fail. NotFirstPay passes only while hasFirstPayment is false. LoginSevenDays
        /// passes while fewer than seven login days are recorded, so 6 passes and 7 fails. None and
        /// any other condition pass.
        /// </summary>
        public bool check(string id, PlayerDBEntity playerDBEntity)
        {
            LoadingPictureExcelEntity data = GetDataByID(id);
            if(data == null){
                return false;
            }
            switch (data.condition) {
                case LoadingPictureConditionType.None:
                    return true;

                case LoadingPictureConditionType.NotFirstPay:
                    return playerDBEntity.hasFirstPayment == false;

                case LoadingPictureConditionType.LoginSevenDays:
                    return playerDBEntity.loginSevenDays.Count < 7;

                default:
                    return true;

            }
        }

        
    }
}
