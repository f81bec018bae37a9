/*
 * Checks the resolution module end to end. Each case writes a JSON config under Resources, sets
 * the screen height and the application flags, then reads tiers, indices and ratios from the
 * manager and the config statics. The constructor runs before every case and clears the cached
 * statics, so no case sees a config that an earlier case loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace BelmeZa.Tests
{
    // One class, so that no two cases share the module's statics at once.
    public class ResolutionTests
    {
        /// <summary>
        /// IglooPath.LoadResource turns Assets/Resources/ResolutionIglooConfig.asset into
        /// ResolutionIglooConfig, which Resources.Load then reads from this file relative to the
        /// working folder.
        /// </summary>
        private const string CONFIG_FILE = "Resources/ResolutionIglooConfig.json";

        public ResolutionTests()
        {
            // Resources.Load resolves its path against the working folder, so this makes the file
            // written here and the file loaded the same one.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            Directory.CreateDirectory("Resources");
            Application.isEditor = false;
            Application.isPlaying = true;
            ForgetLoadedConfig();
        }

        // The module keeps its answers in s_ statics for the life of the process, as a player does; its logger stays.
        private static void ForgetLoadedConfig()
        {
            foreach (Type lType in new Type[] { typeof(ResolutionManager), typeof(ResolutionIglooConfig) })
            {
                foreach (FieldInfo lField in lType.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                {
                    if (lField.Name.StartsWith("s_") && lField.FieldType != typeof(BelmeZa.Logging.TaggedLogger))
                    {
                        lField.SetValue(null, null);
                    }
                }
            }
        }

        // Each tier is three numbers (min, max and reference height), indexed by its position.
        private static void WriteConfig(int aCurrentResolution, params int[] aTiers)
        {
            var lTiers = new List<string>();
            // The numbers must come in threes. With none, the tier list is written empty.
            for (int i = 0; i < aTiers.Length; i += 3)
            {
                lTiers.Add(string.Format("{{'m_ResolutionIndex':{0},'m_MinHeight':{1},'m_MaxHeight':{2},'m_ReferenceHeight':{3}}}",
                    i / 3, aTiers[i], aTiers[i + 1], aTiers[i + 2]));
            }

            // The JSON is built with single quotes and doubled braces, which escape string.Format,
            // and then every quote is swapped for a double quote.
            File.WriteAllText(CONFIG_FILE, string.Format("{{'m_CurrentResolution':{0},'m_ResolutionData':[{1}]}}",
                aCurrentResolution, string.Join(",", lTiers)).Replace('\'', '"'));
        }

        private static StringWriter CaptureConsole()
        {
            var lOut = new StringWriter();
            // The engine logger prints with Console.WriteLine, so its lines land in this writer;
            // the console is not restored afterwards.
            Console.SetOut(lOut);
            return lOut;
        }

        [Fact]
        public void ScreenHeightInsideATierPicksItAndGivesItsRatio()
        {
            // Tier 0 spans heights 0 to 799 with reference 720, and tier 1 spans 800 to 1200 with
            // reference 1080. Height 1080 lands in tier 1, and the expected ratio 1.5 equals 1080
            // over 720.
            WriteConfig(0, 0, 799, 720, 800, 1200, 1080);
            Screen.height = 1080;
            StringWriter lOut = CaptureConsole();

            IResolutionManager lManager = new ResolutionManager();

            Assert.Equal(1, lManager.BestResolution.m_ResolutionIndex);
            Assert.Equal(1, lManager.BestResolutionIndex);
            Assert.Equal(1080, ResolutionIglooConfig.CurrentResolutionData.m_ReferenceHeight);
            Assert.Equal(1.5f, lManager.CurrentResolutionRefRatio);
            Assert.Contains("Log: BelmeZa.ResolutionManager: ResolutionManager::FindBestCurrentResolution - Best Resolution found is ResolutionData(index=1,", lOut.ToString());
        }

        [Fact]
        public void ScreenHeightOutsideEveryTierFallsBackToTheFirstWithAWarning()
        {
            WriteConfig(0, 0, 799, 720, 800, 1200, 1080);
            // 5000 is above the maximum of both tiers.
            Screen.height = 5000;
            StringWriter lOut = CaptureConsole();

            Assert.Equal(0, ResolutionManager.BestResolution.m_ResolutionIndex);
            Assert.Contains("Warning: BelmeZa.ResolutionManager:", lOut.ToString());
        }

        [Fact]
        public void NoConfigThrowsNamingTheConfigFile()
        {
            // With no file, Resources.Load gives null, and the error is expected to name the asset
            // path.
            File.Delete(CONFIG_FILE);

            Exception lError = Assert.Throws<Exception>(() => ResolutionManager.BestResolution);

            Assert.Contains("ResolutionIglooConfig.asset", lError.Message);
        }

        [Fact]
        public void InTheEditorTheConfigsCurrentResolutionRules()
        {
            WriteConfig(1, 0, 799, 720, 800, 1200, 1080);
            Screen.height = 100;
            Application.isEditor = true;

            // In the editor outside play mode, tier 0 and ratio 1.0 are expected although the file
            // says 1. Back in play mode the file's 1 wins, even though height 100 lies in tier 0.
            Application.isPlaying = false;
            Assert.Equal(0, ResolutionIglooConfig.CurrentResolution);
            Assert.Equal(1.0f, ResolutionManager.CurrentResolutionRefRatio);

            Application.isPlaying = true;
            Assert.Equal(1, ResolutionIglooConfig.CurrentResolution);
            Assert.Equal(1, ResolutionManager.BestResolutionIndex);
        }

        [Fact]
        public void AZeroReferenceHeightMakesTheDataNotValidAndThePlayersRatioOne()
        {
            // Tier 1 has reference height 0, which is expected to make the data invalid and the
            // ratio fall back to 1.0.
            WriteConfig(0, 0, 799, 720, 800, 1200, 0);
            Screen.height = 1080;

            Assert.False(ResolutionIglooConfig.Instance.IsDataValid());
            Assert.Equal(1.0f, ResolutionManager.CurrentResolutionRefRatio);
        }

        [Fact]
        public void LoadingValidatesTheTiersAndTheCurrentResolution()
        {
            // An empty tier list is expected to load as one tier, and a current resolution of 7,
            // beyond the single tier, is expected to reset to 0.
            WriteConfig(0);
            Assert.Single(ResolutionIglooConfig.ResolutionData);

            ForgetLoadedConfig();
            WriteConfig(7, 0, 799, 720);
            Assert.Equal(0, ResolutionIglooConfig.Instance.m_CurrentResolution);
        }

        [Fact]
        public void LookUpsFindByIndexAndCloneCopies()
        {
            WriteConfig(0, 0, 799, 720, 800, 1200, 1080);

            Assert.Equal(1080, ResolutionIglooConfig.GetResolutionData(1).m_ReferenceHeight);

            List<ResolutionData> lClone = ResolutionIglooConfig.GetResolutionDataClone();
            // Editing the clone must leave the loaded tier's 1080 in place, while the clone keeps
            // the copied 800.
            lClone[1].m_ReferenceHeight = 1;
            Assert.Equal(800, lClone[1].m_MinHeight);
            Assert.Equal(1080, ResolutionIglooConfig.ResolutionData[1].m_ReferenceHeight);
        }

        [Fact]
        public void AConfigIsFilledAndCheckedThroughIResolutionConfig()
        {
            WriteConfig(0, 0, 799, 720);
            IResolutionConfig lConfig = ResolutionIglooConfig.Instance;

            lConfig.ClearResolutions();
            Assert.False(lConfig.IsDataValid());

            lConfig.AddResolutions(new ResolutionData[] { new ResolutionData() { m_ReferenceHeight = 720 }, new ResolutionData() { m_ReferenceHeight = 1080 } });
            Assert.True(lConfig.IsDataValid());
            Assert.Equal(2, lConfig.Resolutions.Count);

            lConfig.CurrentResolution = 1;
            Assert.Equal(1, lConfig.CurrentResolution);
        }
    }
}
