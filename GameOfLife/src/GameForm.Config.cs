using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GameOfLife
{
    public partial class GameForm
    {
        /// <summary>
        /// The game's settings. The constructor reads the saved ones; SaveConfig writes pattern, speed,
        /// rules, resolution, colour and ribbon style as "name=value" lines.
        /// </summary>
        public class Config
        {
            public int pattern = 0;
            public int interval = 100;
            public RibbonOrbStyle OrbStyle = 0;
            /// <summary>Bit n set: a live cell with n+1 neighbours survives. Conway: 2 and 3.</summary>
            public byte SurvivalRuleB = 0x06;
            /// <summary>Bit n set: a dead cell with n+1 neighbours is born. Conway: 3.</summary>
            public byte BornRuleB = 0x04;
            /// <summary>Cells per side by resolution level: 16, 8, 4, 2 and 1 px cells on 800 px.</summary>
            public int[] ScreenResolutions = new int[] { 50, 100, 200, 400, 800 };
            public int ScreenResolution = 1;
            public Color frontColor = Color.LimeGreen;
            public bool inverse = false;
            public bool UsePeletteFiles = false;
            public int ActPalette = 0;
            public bool color_cycle_mode = false;

            static int savings = 0;

            public static string FileName
            {
                get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GameOfLife", "GameOfLife.cfg"); }
            }

            public Config()
            {
                if (!File.Exists(FileName)) return;
                foreach (string line in File.ReadAllLines(FileName))
                {
                    string[] kv = line.Split(new[] { '=' }, 2);
                    if (kv.Length != 2) continue;
                    switch (kv[0])
                    {
                        case "pattern": pattern = int.Parse(kv[1]); break;
                        case "interval": interval = int.Parse(kv[1]); break;
                        case "OrbStyle": OrbStyle = (RibbonOrbStyle)int.Parse(kv[1]); break;
                        case "SurvivalRuleB": SurvivalRuleB = byte.Parse(kv[1]); break;
                        case "BornRuleB": BornRuleB = byte.Parse(kv[1]); break;
                        case "ScreenResolution": ScreenResolution = int.Parse(kv[1]); break;
                        case "frontColor": frontColor = Color.FromArgb(int.Parse(kv[1])); break;
                    }
                }
            }

            public int GetResolution()
            {
                return ScreenResolutions[ScreenResolution];
            }

            public void SaveConfig()
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                File.WriteAllLines(FileName, new[] {
                    "pattern=" + pattern,
                    "interval=" + interval,
                    "OrbStyle=" + (int)OrbStyle,
                    "SurvivalRuleB=" + SurvivalRuleB,
                    "BornRuleB=" + BornRuleB,
                    "ScreenResolution=" + ScreenResolution,
                    "frontColor=" + frontColor.ToArgb() });
            }

            /// <summary>
            /// A new base name (no extension) in the user's pictures folder for each saved image or video,
            /// e.g. ~/Pictures/GameOfLife_20260101_120000_1.
            /// </summary>
            public string Fname4Savings()
            {
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                if (dir == "") dir = Application.StartupPath;
                Directory.CreateDirectory(dir);
                return Path.Combine(dir, string.Format("GameOfLife_{0:yyyyMMdd_HHmmss}_{1}", DateTime.Now, ++savings));
            }
        }
    }
}
