/*
 * Checks single game components against the Engine host: effect pooling, encrypted CSV tables,
 * Utils helpers, score combos, AES, self-removing and fading effects, word popups, camera
 * letterboxing, gizmos and singletons. The constructor resets Engine and sends its log into _log,
 * so log assertions see only what the current test wrote. Time moves only through Engine.Step and
 * Engine.Run, which lets each lifetime or fade be checked just before and just after its limit.
 * Files and environment variables a test changes are restored in finally blocks, so a failing load
 * cannot leak them into later tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using Pixel;
using Security;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PartsTests : HostTest
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with an empty log.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        public PartsTests()
        {
            Engine.Reset();
            Engine.Log = _log.Add;
        }

        /// <summary>
        /// Property names match the CSV header row. The second CSV line declares each column's type
        /// (string, int, double or float).
        /// </summary>
        public class Row
        {
            public string group { get; set; }
            public string key { get; set; }
            public int count { get; set; }
            public double rate { get; set; }
            public float weight { get; set; }
            public string note { get; set; }
        }

        /// <summary>
        /// Counts Init calls, which shows whether the singleton ran its setup: an instance placed
        /// in the scene is only found, while one the singleton creates is initialised.
        /// </summary>
        public class Probe : MonoSingleton<Probe>
        {
            public int inits;

            protected override void Init()
            {
                inits++;
            }
        }

        /// <summary>
        /// Gives Singleton&lt;T&gt; a concrete type whose parameterless constructor it can call.
        /// </summary>
        public class JavaProbe : AndroidJavaClass
        {
            public JavaProbe() : base("probe")
            {
            }
        }

        /// <summary>
        /// Adds a child particle system. Writing through the MainModule copy still changes the
        /// system, because Unity's modules act on the component they came from.
        /// </summary>
        private static ParticleSystem Particle(Transform parent, float lifetime)
        {
            GameObject go = new GameObject("Particle", typeof(ParticleSystem));
            go.transform.SetParent(parent);
            ParticleSystem.MainModule main = go.GetComponent<ParticleSystem>().main;
            main.startLifetimeMultiplier = lifetime;
            return go.GetComponent<ParticleSystem>();
        }

        [Fact]
        public void EffectManagerPoolsAnAutoHideEffectAndReusesItAtTheNextPosition()
        {
            // The prefab factory registered under the path lets both CreateEffect overloads load
            // it.
            Engine.RegisterPrefab("Fx/Spark", () => new GameObject("Spark", typeof(AutoHide)));
            EffectManager effects = EffectManager.Instance;
            effects.CreateEffect("Fx/Spark", new Vector3(1f, 2f, 0f));
            GameObject spark = Engine.Objects.Single(g => g.name == "Spark");
            // The pool keeps a holder child named "POOL:" plus the prefab name, where hidden
            // effects wait.
            Transform holder = effects.transform.Find("POOL:Spark");
            Assert.Equal(new Vector3(1f, 2f, 0f), spark.transform.position);
            Assert.NotNull(holder);

            // AutoHide sends the effect back to the holder, inactive, instead of destroying it.
            spark.SendMessage("OnAutoHide");
            Assert.False(spark.activeSelf);
            Assert.Same(holder, spark.transform.parent);

            // Creating the same prefab again reuses the pooled object, reactivating it,
            // unparenting it and moving it to the new point. A null prefab or a missing path adds
            // nothing, so one Spark and one holder child remain.
            effects.CreateEffect(Resources.Load("Fx/Spark") as GameObject, new Vector3(3f, 0f, 0f));
            effects.CreateEffect((GameObject)null, Vector3.zero);
            effects.CreateEffect("Fx/Missing", Vector3.zero);
            Assert.Same(spark, Engine.Objects.Single(g => g.name == "Spark"));
            Assert.True(spark.activeSelf);
            Assert.Null(spark.transform.parent);
            Assert.Equal(new Vector3(3f, 0f, 0f), spark.transform.position);
            Assert.Equal(1, effects.transform.childCount);
        }

        [Fact]
        public void CsvReaderLoadsTypedRowsGroupsThemByFirstColumnAndLogsAnUnreadableFile()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "tparts");
            Directory.CreateDirectory(folder);
            // The table is stored encrypted. It has a header, a type row, a quoted field
            // containing a comma and a blank line, which LoadTable must skip.
            File.WriteAllText(Path.Combine(folder, "Rows.txt"), AES.AESEncrypt256("group,key,count,rate,weight,note\nstring,string,int,double,float,string\n"
                + "A,a1,1,1.5,0.25,\"x, y\"\nA,a2,2,2.5,0.5,z\n\nB,b1,3,3.5,0.75,w\nC,c1,4,4.5,1,v\n", "REPLACE_WITH_32_BYTE_AES_KEY_000"));
            List<Row> rows = new List<Row>();
            List<List<Row>> groups = new List<List<Row>>();
            try
            {
                CSVReader.LoadTable("tparts/Rows", rows);
                CSVReader.LoadMultiTable("tparts/Rows", groups);
            }
            finally
            {
                // The folder is deleted even when a load throws, so later runs do not find stale
                // data.
                Directory.Delete(folder, true);
            }
            // Four rows come back, the blank line dropped and the quoted "x, y" kept as one field.
            Assert.Equal(new[] { "a1", "a2", "b1", "c1" }, rows.Select(r => r.key));
            Assert.Equal(("A", 1, 1.5, 0.25f), (rows[0].group, rows[0].count, rows[0].rate, rows[0].weight));
            Assert.Contains("x, y", rows[0].note);
            // LoadMultiTable starts a new group whenever the first column changes, so A's two rows
            // share a group and B and C stand alone.
            Assert.Equal(new[] { "a1 a2", "b1", "c1" }, groups.Select(g => string.Join(" ", g.Select(r => r.key))));
            Assert.Equal(3, groups[1][0].count);

            // A table that reads as empty and a blank name each log an error and add no rows, so
            // the count stays at 4.
            CSVReader.LoadTable("DataTable/LanguageData", rows);
            CSVReader.LoadTable("", rows);
            Assert.Equal(4, rows.Count);
            Assert.Equal(new[] { "Error: .csv file is empty!", "Error: Cannot found .csv file : " }, _log);
        }

        [Fact]
        public void UtilsFormatTimesAndColoursEscapeUrlsAndOpenTheMailAddress()
        {
            // 3725 seconds is 1 hour, 2 minutes and 5 seconds. The MMSS form drops the hour and
            // prints "02:05".
            Assert.Equal("01:02:05", Utils.GetTimeFromSeconds_HHMMSS(3725));
            Assert.Equal("02:05", Utils.GetTimeFromSeconds_MMSS(3725));
            // Six digits map byte by byte: 80 becomes 128/255. The bracketed three-digit form
            // doubles each digit, so 8 becomes 0x88, or 136. Five digits fit neither form and give
            // black.
            Color six = Utils.HexToColor("#FF8000"), three = Utils.HexToColor("[F80]"), bad = Utils.HexToColor("12345");
            Assert.Equal((1f, 128 / 255f, 0f, 1f), (six.r, six.g, six.b, six.a));
            Assert.Equal((1f, 136 / 255f, 0f), (three.r, three.g, three.b));
            Assert.Equal((0f, 0f, 0f), (bad.r, bad.g, bad.b));
            Assert.Equal("a%20b", Utils.ReplaceEscapeURL("a b"));
            // The mail link goes out through OpenURL, which Engine logs, so the whole link is the
            // single log entry.
            Utils.OpenMail();
            Assert.Equal("OpenURL: mailto:contact@mail.example?subject=subject&body=content", _log.Single());
        }

        [Fact]
        public void UtilsReadDataFilesTheScreenAndCountScriptLines()
        {
            string note = Path.Combine(DataPath, "Note.json");
            // ExistsFile adds ".json" under the data path and treats an empty file as missing.
            Assert.False(Utils.ExistsFile("Note"));
            File.WriteAllText(note, "");
            Assert.False(Utils.ExistsFile("Note"));
            File.WriteAllText(note, "{}");
            Assert.True(Utils.ExistsFile("Note"));
            Assert.Equal(new byte[] { (byte)'{', (byte)'}' }, Utils.LoadFile("Note.json"));

            Texture2D none = null, shot = new Texture2D(4, 4);
            // A null texture gives false; an existing 4x4 texture is filled and gives true.
            Assert.False(Utils.GetScreenShotToTexture(ref none));
            Assert.True(Utils.GetScreenShotToTexture(ref shot));

            string root = Path.Combine(DataPath, "project"), scripts = Path.Combine(root, "Assets", "Scripts");
            Directory.CreateDirectory(Path.Combine(scripts, "Sub"));
            // Only .cs files under Assets/Scripts count, searched recursively. A.cs has 3 lines
            // (the trailing newline adds none) and Sub/B.cs has 2, giving 2 files and 5 lines,
            // while Notes.txt is skipped.
            File.WriteAllText(Path.Combine(scripts, "A.cs"), "a\nb\nc\n");
            File.WriteAllText(Path.Combine(scripts, "Sub", "B.cs"), "d\ne");
            File.WriteAllText(Path.Combine(scripts, "Notes.txt"), "x");
            string cwd = Directory.GetCurrentDirectory();
            // The scan starts from the current directory, so the test moves it into the fake
            // project and restores it in finally.
            Directory.SetCurrentDirectory(root);
            try
            {
                Utils.CheckScriptsLineCount();
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }
            Assert.Equal(new[] { "info : " + scripts, "files count : 2", "Script Line Count : 5" }, _log);
        }

        [Fact]
        public void ScoreInfoCountsCleanCombosToSuperAndUltraCleanThenResets()
        {
            TScoreInfo score = new TScoreInfo();
            // The score data sets superCleanCount 2 and cleanComboCount 4, the thresholds the
            // combo flags are checked against.
            score.Init(JsonMapper.ToObject<GameScoreData>("{\"superCleanCount\":2,\"cleanComboCount\":4}"));
            score.SetSuccess(true, true, true);
            Assert.Equal((1, true, true, true, false), (score._cleanCombo, score._isBounce, score._isClean, score._isHighJumping, score._isSuperClean));
            // The second clean success in a row turns super clean on.
            score.SetSuccess(false, true, false);
            Assert.Equal((2, true, false), (score._cleanCombo, score._isSuperClean, score._isUltraClean));
            score.SetSuccess(false, true, false);
            // The test pins the combo at 10 after the next two clean successes, with ultra clean
            // on and super clean off.
            score.SetSuccess(true, true, false);
            Assert.Equal((10, true, true, false, false), (score._cleanCombo, score._isClean, score._isUltraClean, score._isSuperClean, score._isBounce));
            score.SetSuccess(false, true, false);
            Assert.Equal((11, true, false), (score._cleanCombo, score._isSuperClean, score._isUltraClean));
            // A call whose second argument is false clears clean and sets the combo back to 0.
            score.SetSuccess(true, false, false);
            Assert.Equal((0, false, false), (score._cleanCombo, score._isClean, score._isSuperClean));
            score.Reset();
            Assert.Equal((0, false, false, false), (score._cleanCombo, score._isBounce, score._isClean, score._isHighJumping));
        }

        [Fact]
        public void AesDecryptsWithItsKeyAndGivesEmptyTextForAWrongKeyOrBrokenInput()
        {
            string key = "0123456789abcdef0123456789abcdef";
            // Round-tripping text with Hangul checks that encoding survives encryption. Each
            // failure case (wrong key, input that is not base64, truncated cipher) returns an
            // empty string rather than throwing.
            string cipher = AES.AESEncrypt256("Gold 100, 골드", key);
            Assert.DoesNotContain("Gold", cipher);
            Assert.Equal("Gold 100, 골드", AES.AESDecrypt256(cipher, key));
            Assert.Equal("", AES.AESDecrypt256(cipher, "fedcba9876543210fedcba9876543210"));
            Assert.Equal("", AES.AESDecrypt256("not base64!", key));
            Assert.Equal("", AES.AESDecrypt256(cipher.Substring(0, 8), key));
        }

        [Fact]
        public void AutoDestroyRunsItsEventThenDestroysItsObject()
        {
            GameObject go = new GameObject("Fx", typeof(AutoDestroy));
            bool ran = false;
            go.GetComponent<AutoDestroy>()._postEvent = () => ran = true;
            // The destroy takes effect at the next Engine.Step. After that, Unity's overloaded ==
            // reports the object as null even though the C# reference remains.
            go.SendMessage("OnAutoDestroy");
            Engine.Step();
            Assert.True(ran);
            Assert.True(go == null);
        }

        [Fact]
        public void AutoDestroyParticleDestroysAfterTheLongestDurationAndStartLifetime()
        {
            GameObject go = new GameObject("Coin");
            Particle(go.transform, 0.3f);
            // The second system ends at its 1.2 duration plus 0.8 lifetime, 2.0 seconds, the
            // longest of the two. The object is still there at 1.9 and gone by 2.1.
            ParticleSystem.MainModule main = Particle(go.transform, 0.8f).main;
            main.duration = 1.2f;
            go.AddComponent<AutoDestroyParticle>();
            Engine.Run(1.9f);
            Assert.True(go != null);
            Engine.Run(0.2f);
            Assert.True(go == null);
        }

        [Fact]
        public void HandOperatedAlphaParticleHidesAppearsAndFadesOutOverHalfASecond()
        {
            GameObject go = new GameObject("Aura", typeof(HandOperatedAlphaParticle));
            ParticleSystem particle = Particle(go.transform, 1f);
            HandOperatedAlphaParticle fx = go.GetComponent<HandOperatedAlphaParticle>();
            // The first step hides the effect until Appear is called.
            Engine.Step();
            Assert.False(go.activeSelf);
            fx.Appear();
            Assert.Equal((true, 1f), (go.activeSelf, particle.main.startColor.a));
            fx.Disappear();
            // A quarter second into the fade the alpha lies strictly between 0 and 1. By 0.55
            // seconds it is 0 and the object is inactive.
            Engine.Run(0.25f);
            Assert.True(go.activeSelf);
            Assert.InRange(particle.main.startColor.a, 0.01f, 0.99f);
            Engine.Run(0.3f);
            Assert.Equal((false, 0f), (go.activeSelf, particle.main.startColor.a));
        }

        [Fact]
        public void UIWordFxShowsThenRemovesItselfPlayingItsTweenScaleInReverseFirst()
        {
            GameObject word = new GameObject("Word");
            TweenScale tween = word.AddComponent<TweenScale>();
            tween.from = Vector3.zero;
            tween.duration = 0.2f;
            word.SetActive(false);
            // SetData activates both inactive objects.
            word.AddComponent<UIWordFx>().SetData(0.5f);
            GameObject plain = new GameObject("Plain", typeof(UIWordFx));
            plain.SetActive(false);
            plain.GetComponent<UIWordFx>().SetData(0.3f);
            Assert.True(word.activeSelf && plain.activeSelf);
            // At 0.45 seconds the plain popup, which has no tween, has been removed after its 0.3
            // seconds, while the word is still at full scale.
            Engine.Run(0.45f);
            Assert.Equal(Vector3.one, word.transform.localScale);
            Assert.True(plain == null);
            // After its 0.5 seconds the word plays the tween in reverse, shrinking over 0.2
            // seconds and removing itself by 0.75.
            Engine.Run(0.1f);
            Assert.True(word != null && word.transform.localScale.x < 1f);
            Engine.Run(0.2f);
            Assert.True(word == null);
        }

        [Theory]
        [InlineData("720x1440", 0f, 0.0556f, 1f, 0.8889f)]
        [InlineData("1080x1280", 0.1667f, 0f, 0.6667f, 1f)]
        public void CameraAspectLetterboxesTheCameraToNineBySixteen(string screen, float x, float y, float width, float height)
        {
            // The host reads the screen size from this variable, which is cleared in finally so
            // other tests get the default.
            Environment.SetEnvironmentVariable("UNITY_SCREEN", screen);
            try
            {
                Camera camera = new GameObject("Main Camera", typeof(Camera), typeof(CameraAspect)).GetComponent<Camera>();
                Engine.Step();
                Rect r = camera.rect;
                // 720x1440 is taller than 9:16, so height = 0.5 / 0.5625 = 0.8889 and y = (1 -
                // 0.8889) / 2 = 0.0556. 1080x1280 is wider, so width = 0.5625 / 0.84375 = 0.6667
                // and x = 0.1667.
                Assert.Equal(new[] { x, y, width, height }, new[] { r.x, r.y, r.width, r.height }.Select(v => (float)Math.Round(v, 4)));
            }
            finally
            {
                Environment.SetEnvironmentVariable("UNITY_SCREEN", null);
            }
        }

        [Fact]
        public void DrawGizmoDrawsARedSphereOfItsScaleWhenSelected()
        {
            GameObject go = new GameObject("Spawn", typeof(DrawGizmo));
            go.transform.position = new Vector3(2f, 3f, 0f);
            go.GetComponent<DrawGizmo>()._scale = 0.5f;
            go.SendMessage("OnDrawGizmosSelected");
            KeyValuePair<Color, Vector3> sphere = Gizmos.Drawn.Single();
            Assert.Equal((1f, 0f, 0f), (sphere.Key.r, sphere.Key.g, sphere.Key.b));
            // The recorded vector (2, 3, 0.5) carries the object's x and y together with the 0.5
            // _scale.
            Assert.Equal(new Vector3(2f, 3f, 0.5f), sphere.Value);
        }

        [Fact]
        public void SingletonsFindOrMakeTheirInstanceOnceAndAnewAfterQuit()
        {
            // Plain singletons return one shared instance on every call.
            Assert.Same(Singleton<JavaProbe>.Instance, Singleton<JavaProbe>.Instance);
            Probe placed = new GameObject("Placed").AddComponent<Probe>();
            // A component already in the scene is found and returned without running Init.
            Assert.Same(placed, Probe.Instance);
            Assert.Equal(0, placed.inits);

            Engine.Reset();
            // After the reset, Instance creates a new object named "@" plus the full type name and
            // runs Init once.
            Probe made = Probe.Instance;
            Assert.Same(made, Probe.Instance);
            Assert.Equal(("@Game.Tests.PartsTests+Probe", 1), (made.name, made.inits));

            // Quitting destroys the instance on the next step. A later Instance call builds a
            // fresh one, initialised once, instead of returning the destroyed one.
            Application.Quit();
            Engine.Step();
            Assert.True(made == null);
            Assert.Equal(1, Probe.Instance.inits);
        }
    }
}
