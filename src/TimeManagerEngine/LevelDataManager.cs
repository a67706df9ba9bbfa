/*
 * Loads a level from a JSON text file and hands each part to the manager that owns it. Start
 * builds the file name from the player's current level number, reads it with WWW on Android and
 * iOS or from disk elsewhere, and passes the text to LoadLevel. LoadLevel clears every manager,
 * deserializes into levelData, grants the starting resources, and loads tasks, grid, environment,
 * paths, objects, enemies and boosts before signalling level start. levelData is kept afterwards
 * so IsBuildingPresent can answer from the start condition.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.IO;

namespace TimeManagerEngine
{
    public class LevelDataManager : wqLocalSingletonBehaviour<LevelDataManager>
    {
        /// <summary>
        /// Replaced wholesale on each LoadLevel; IsBuildingPresent reads its start_condition
        /// afterwards.
        /// </summary>
        private LDLevel levelData = new LDLevel();

        private IEnumerator Start()
        {
            // Game time scale is set to zero before any file reading or level setup happens.
            AppTimer.I.gameTimeScale = 0;
            string filePath = string.Empty;
            string json = string.Empty;

            // D2 pads the level number to two digits: level 3 reads Levels/level_03.txt and level
            // 12 reads level_12.txt, while 100 and above give three digits.
            filePath = Path.Combine(Application.streamingAssetsPath, "Levels/level_" + Player.I.CurrentLevel.ToString("D2") + ".txt");
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (!filePath.Contains("://")){
                    filePath = "file://" + filePath;
                }
                WWW www = new WWW(filePath);
                yield return www;
                json = www.text;
            }
            else
            {
                // Reads synchronously; if the file is missing this throws, and LoadLevel is never
                // reached.
                json = File.ReadAllText(filePath);
            }

            ClearLevel();
            levelData.Clear();
            
            LoadLevel(json);
        }

        #region global level managment 
        //load previous level data
        public void PrevLevel()
        {
            Player.I.CurrentLevel--;
            // RestartLevel only clears the schedule task list; the changed level number is read
            // the next time Start builds the file path.
            RestartLevel();
        }
        //next level data
        public void NextLevel()
        {
            Player.I.CurrentLevel++;
            RestartLevel();
        }
        public void RestartLevel()
        {
            ScheduleHelper.I.ClearTaskList();
        }     
        #endregion

        #region Levels initialization
        public void LoadLevel(string json)
        {
            // Clearing first keeps the previous level's data from mixing with the new one and lets
            // LoadLevel be called on its own, without Start.
            ClearLevel();
            levelData.Clear();

            // Json.NET throws on a null string, so the caller must pass actual text.
            levelData = JsonConvert.DeserializeObject<LDLevel>(json);
            // Runs after ClearLevel has emptied ResourcesHave, so the added amounts go into an
            // emptied collection.
            InitStartParameters();

            // Managers load in this order, each from its own section of levelData; boosts come
            // from the start condition rather than from a section of their own.
            TaskManager.I.LoadData(levelData.start_condition, levelData.end_condition, levelData.level_tasks);
            HexGrid.I.LoadData(levelData.grid_cells);
            EnvironmentManager.I.LoadData(levelData.env_objects);
            PathGraph.I.LoadData(levelData.path_points, levelData.path_joints);
            ObjectsManager.I.LoadData(levelData.objects);
            EnemyManager.I.LoadData(levelData.enemies);
            BoostsManager.I.LoadData(levelData.start_condition.availableBoosts);

            // Called last, once every manager has its data.
            GameLogicManager.I.OnLevelStart();
        }

        /// <summary>
        /// Empties player resources and each manager that LoadLevel fills; the scheduled task list
        /// is cleared only by RestartLevel.
        /// </summary>
        void ClearLevel()
        {
            Player.I.ResourcesHave.Clear();
            TaskManager.I.ClearAll();
            HexGrid.I.RemoveGrid();
            EnvironmentManager.I.ClearAll();
            PathGraph.I.ClearAll();
            ObjectsManager.I.ClearAll();
            EnemyManager.I.ClearAll();
        }

        void InitStartParameters()
        {
            // Copies the four start amounts into a fresh ResourcesAmount; its other fields keep
            // their defaults.
            ResourcesAmount res = new ResourcesAmount();
            res.food = levelData.start_condition.food;
            res.wood = levelData.start_condition.wood;
            res.stone = levelData.start_condition.stone;
            res.gem = levelData.start_condition.gem;
            
            Player.I.AddResources(res);
        }

        /// <summary>
        /// Each building family has three tiers backed by one count in the start condition, and
        /// tier N counts as present when that count is at least N. For example, mill01 = 2 makes
        /// Obj_Mill01 and Obj_Mill02 true and Obj_Mill03 false.
        /// </summary>
        public bool IsBuildingPresent(ObjectType objType)
        {
            switch(objType)
            {
                case ObjectType.Obj_House01:
                    return levelData.start_condition.house01 >= 1;
                case ObjectType.Obj_House02:
                    return levelData.start_condition.house01 >= 2;
                case ObjectType.Obj_House03:
                    return levelData.start_condition.house01 >= 3;

                case ObjectType.Obj_Mill01:
                    return levelData.start_condition.mill01 >= 1;
                case ObjectType.Obj_Mill02:
                    return levelData.start_condition.mill01 >= 2;
                case ObjectType.Obj_Mill03:
                    return levelData.start_condition.mill01 >= 3;

                case ObjectType.Obj_Sawmill01:
                    return levelData.start_condition.sawmill01 >= 1;
                case ObjectType.Obj_Sawmill02:
                    return levelData.start_condition.sawmill01 >= 2;
                case ObjectType.Obj_Sawmill03:
                    return levelData.start_condition.sawmill01 >= 3;

                case ObjectType.Obj_Quarry01:
                    return levelData.start_condition.quarry01 >= 1;
                case ObjectType.Obj_Quarry02:
                    return levelData.start_condition.quarry01 >= 2;
                case ObjectType.Obj_Quarry03:
                    return levelData.start_condition.quarry01 >= 3;

                case ObjectType.Obj_Mine01:
                    return levelData.start_condition.mine01 >= 1;
                case ObjectType.Obj_Mine02:
                    return levelData.start_condition.mine01 >= 2;
                case ObjectType.Obj_Mine03:
                    return levelData.start_condition.mine01 >= 3;

                // Fireman houses read barracks01, and wizard houses read magichouse01.
                case ObjectType.Obj_FiremanHouse01:
                    return levelData.start_condition.barracks01 >= 1;
                case ObjectType.Obj_FiremanHouse02:
                    return levelData.start_condition.barracks01 >= 2;
                case ObjectType.Obj_FiremanHouse03:
                    return levelData.start_condition.barracks01 >= 3;

                case ObjectType.Obj_WizardHouse01:
                    return levelData.start_condition.magichouse01 >= 1;
                case ObjectType.Obj_WizardHouse02:
                    return levelData.start_condition.magichouse01 >= 2;
                case ObjectType.Obj_WizardHouse03:
                    return levelData.start_condition.magichouse01 >= 3;

                case ObjectType.Obj_HumoristHouse01:
                    return levelData.start_condition.humoristhouse01 >= 1;
                case ObjectType.Obj_HumoristHouse02:
                    return levelData.start_condition.humoristhouse01 >= 2;
                case ObjectType.Obj_HumoristHouse03:
                    return levelData.start_condition.humoristhouse01 >= 3;
                    
            }
            // Any type without a case, including non-building types, is reported absent.
            return false;
        }
        #endregion
    }
}
