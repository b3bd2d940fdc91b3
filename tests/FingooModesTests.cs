/*
 * Drives the Survival, RapidForce and Transformer modes through scripted TestGame commands and
 * EngineHost frames, then reads the mode script's fields by reflection to check scores, health,
 * rewards, helmets, drags, pause and game over. Play starts a mode. NextFall, DragUnder and
 * EndFall make up one blade fall, and Fall chains them in that order and returns the mode's
 * bladeSpeed. NextFall also writes the static falling count, which the first test reads straight
 * after a Fall. The helpers expect the screen root to be named after its mode script and to hold
 * img-Blade1 to img-Blade3 and img-Reward under GamePlayArea.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Survival, RapidForce and Transformer played with the start's commands: a touch on the character, drags aside or under the blades.
public class FingooModesTests
{
    // Unlocks the three modes in the saved level data, picks the mode in its picker, closes its help and touches the character.
    static GameObject Play(string mode)
    {
        // The loop covers level ids 4, 5 and 6. The first test pairs these same ids with Survival,
        // RapidForce and Transformer as levelId.
        for (int id = 4; id <= 6; id++)
        {
            GameDataManager.instance.setlevelDataField(id, 1);
        }
        // Each "wait 1" runs frames so the previous screen or window has opened before the next
        // click. The first test expects the countDown object to be active once the final touch on
        // the character is done.
        TestGame.Do("click MainMenu OnPlayWithFingooButtonPressed", "wait 1", "click SelectMode-PlayWithFingoo On" + mode + "ModeSelected", "wait 1",
            "click Help_" + mode + " OnHelpInstructionsPressed", "wait 1", "down 00_character");
        return EngineHost.Find("GamePlay_" + mode);
    }

    // A field of the mode's script on the screen root (public or private).
    static T Get<T>(GameObject root, string field)
    {
        // The mode script is the component whose type name equals the root's name; for example,
        // root "GamePlay_Survival" must carry a GamePlay_Survival component. First throws if no
        // component matches.
        MonoBehaviour mode = root.GetComponents<MonoBehaviour>().First(c => c.GetType().Name == root.name);
        // GetField returns null for an unknown name, so a misspelled field fails here with a
        // NullReferenceException. For value types the unboxing cast needs the exact type, so
        // Get<float> on an int field throws.
        return (T)mode.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(mode);
    }

    static GameObject Part(GameObject root, string path)
    {
        // Transform.Find returns null for a missing child, so a wrong path fails at .gameObject.
        return root.transform.Find("GamePlayArea/" + path).gameObject;
    }

    static GameObject[] Blades(GameObject root)
    {
        // The blades always come back in the order 1, 2, 3. NextFall and EndFall index them 0 to 2
        // and rely on that order matching their height arrays.
        return new[] { 1, 2, 3 }.Select(i => Part(root, "img-Blade" + i)).ToArray();
    }

    /// <summary>
    /// Holds the number of blades that NextFall saw falling in the latest fall. The first test
    /// expects 1 for Survival and 2 for the other modes.
    /// </summary>
    static int falling;

    // Waits for the blades to start falling from rest and returns the falling ones, a moment into the fall.
    static GameObject[] NextFall(GameObject root)
    {
        GameObject[] blades = Blades(root);
        float[] before = blades.Select(b => b.transform.position.y).ToArray();
        // armed becomes true only after a frame in which no blade went down. A fall already under
        // way when NextFall starts is therefore skipped, and only a fall that begins from rest is
        // returned.
        bool armed = false;
        for (int frame = 0; frame < 600; frame++)
        {
            EngineHost.Frame();
            // A blade counts as going down when its y is more than 0.001 below its height on the
            // previous frame.
            bool down = Enumerable.Range(0, 3).Any(i => blades[i].transform.position.y < before[i] - 0.001f);
            if (armed && down)
            {
                // The falling set is taken after this wait, so blades that start a few frames
                // after the first one are counted too. The heights in before still come from the
                // frame before the fall was detected.
                TestGame.Do("wait 0.15");
                GameObject[] fell = Enumerable.Range(0, 3).Where(i => blades[i].transform.position.y < before[i] - 0.001f).Select(i => blades[i]).ToArray();
                falling = fell.Length;
                return fell;
            }
            armed = armed || !down;
            // Heights are refreshed every frame, so movement is always judged from one frame to
            // the next.
            before = blades.Select(b => b.transform.position.y).ToArray();
        }
        // If no fresh fall starts within 600 frames, the calling test fails here.
        throw new Exception("no blade fell");
    }

    // Drags the character under a falling blade (hit) or a resting one (miss), away from a reward that shows.
    static void DragUnder(GameObject root, GameObject[] fell, bool hit)
    {
        GameObject reward = Part(root, "img-Reward");
        // fell.Contains(b) == hit keeps the falling blades for a hit and the resting ones for a
        // miss. For example, with fell = {Blade2} and hit false, the candidates are Blade1 and
        // Blade3.
        GameObject target = Blades(root).Where(b => fell.Contains(b) == hit)
            .OrderByDescending(b => reward.activeSelf ? Math.Abs(b.transform.position.x - reward.transform.position.x) : 0f).First();
        // The invariant culture keeps a dot as the decimal mark, so the command still parses
        // inside InCommaLocale.
        TestGame.Do("drag " + target.transform.position.x.ToString(CultureInfo.InvariantCulture) + " -3");
    }

    // Runs frames until no blade is going down any more.
    static void EndFall(GameObject root)
    {
        GameObject[] blades = Blades(root);
        float[] before;
        // The do-while always runs at least one frame. It stops on the first frame in which no
        // blade dropped by more than 0.001.
        do
        {
            before = blades.Select(b => b.transform.position.y).ToArray();
            EngineHost.Frame();
        }
        while (Enumerable.Range(0, 3).Any(i => blades[i].transform.position.y < before[i] - 0.001f));
    }

    // One fall, hit or missed; returns the fall time the mode chose for it.
    static float Fall(GameObject root, bool hit)
    {
        DragUnder(root, NextFall(root), hit);
        EndFall(root);
        // bladeSpeed is read only after the fall has ended. The tests turn it into a score as
        // (int)(35 / value); for example, 0.5 gives 70.
        return Get<float>(root, "bladeSpeed");
    }

    // Dodges falls until a reward shows, then drags onto it once no falling blade can reach the character there.
    static string PickReward(GameObject root)
    {
        GameObject reward = Part(root, "img-Reward");
        // The reward is given at most 12 dodged falls to appear.
        for (int round = 0; round < 12; round++)
        {
            DragUnder(root, NextFall(root), false);
            // kind stays null when no reward shows after the dodge, which skips the waiting loop
            // below.
            string kind = reward.activeSelf ? reward.GetComponent<SpriteRenderer>().sprite.name : null;
            for (int frame = 0; kind != null && frame < 20; frame++)
            {
                float x = reward.transform.position.x;
                // The reward spot counts as clear when every blade is more than 0.95 away in x or
                // still above y -1.9. For example, a blade at x 0.5 with the reward at x 1.2 is
                // only 0.7 away, so that blade must still be above -1.9.
                if (Blades(root).All(b => Math.Abs(b.transform.position.x - x) > 0.95f || b.transform.position.y > -1.9f))
                {
                    // The half-second wait runs the frames in which the pickup is taken, because
                    // the callers check coins right afterwards.
                    TestGame.Do("drag " + x + " -3", "wait 0.5");
                    return kind;
                }
                EngineHost.Frame();
            }
            // When no clear moment comes within 20 frames, the fall is run to its end before the
            // next round starts.
            EndFall(root);
        }
        throw new Exception("no reward picked");
    }

    static void AssertHealthBar(GameObject root, float height, int damage)
    {
        // The bar height is compared to two decimal places. In these tests 140 goes with damage
        // sprite 0 and 70 with damage sprite 1.
        Assert.Equal(height, Get<tk2dSlicedSprite>(root, "reduceHealth").dimensions.y, 2);
        Assert.Equal("damagecharacter-1-" + damage, Get<SpriteRenderer>(root, "spriteRendererCharacter").sprite.name);
    }

    [Theory]
    [InlineData("Survival", "SurvivalBestScore", 4, 1, 1f)]
    [InlineData("RapidForce", "RapidForceBestScore", 5, 2, 1f)]
    [InlineData("Transformer", "TransformerBestScore", 6, 2, 0.6f)]
    public void MissesScoreTheHitsCostHealthAndTheLastHitEndsTheRun(string mode, string bestKey, int levelId, int blades, float grownScale)
    {
        TestGame.Boot();
        // Signing in first lets the score sent at game over be read back from SubmittedScores.
        PlayGameServices.authenticate();
        // The stored best is seeded at 1 in both PlayerPrefs and the level data, so the first
        // scored fall beats it and the ribbon shows.
        PlayerPrefs.SetInt(bestKey, 1);
        GameDataManager.instance.setlevelDataField("bestScore", levelId, 1);
        GameObject root = Play(mode);
        GameObject ribbon = Get<GameObject>(root, "highScoreRibbonFall");
        Assert.False(ribbon.activeSelf);
        GameObject countDown = Get<GameObject>(root, "countDown");
        Assert.True(countDown.activeSelf);
        Assert.Same(Get<Sprite[]>(root, "sprites321Go")[0], countDown.GetComponent<SpriteRenderer>().sprite);

        float first = Fall(root, false);
        Assert.Equal(blades, falling);
        // After this touch the countdown must be gone, and the character's x scale must be
        // grownScale, which is 0.6 only for Transformer.
        TestGame.Do("wait 0.4", "down 00_character");
        Assert.False(countDown.activeSelf);
        Assert.Equal(grownScale, Get<GameObject>(root, "mCharacter").transform.localScale.x, 3);
        // The best score after one missed fall is (int)(35 / first); for example, first = 0.5
        // gives 70. Both stores must already hold it while the run goes on.
        int best = (int)(35f / first);
        Assert.Equal(best, PlayerPrefs.GetInt(bestKey));
        Assert.Equal(best.ToString(), GameDataManager.instance.getlevelDataField(levelId, "bestScore"));
        Assert.True(ribbon.activeSelf);
        Fall(root, false);
        Fall(root, false);
        Assert.False(countDown.activeSelf);

        // The first hit brings back the countdown object, now showing the get-ready sprite.
        Fall(root, true);
        Assert.Same(Get<Sprite>(root, "SpriteCountGetReady"), countDown.GetComponent<SpriteRenderer>().sprite);
        AssertHealthBar(root, 70f, 1);
        Fall(root, true);
        TestGame.Do("wait 1");
        // The second hit ends the run, and one second later only the game-over window is open.
        Assert.StartsWith("screens: [Prefabs/Screens/GamePlay_" + mode + "] windows: [gameOver_Ios]", TestGame.State());
        int score = Get<int>(root, "score");
        // The final score must exceed the first fall's best, because the later misses added to it.
        Assert.True(score > best);
        Assert.Equal(score, PlayerPrefs.GetInt(bestKey));
        Assert.Equal(score.ToString(), GameDataManager.instance.getlevelDataField(levelId, "bestScore"));
        Assert.Equal(score.ToString(), gameOver.instance.txtScore.text);
        // The most recent submission must carry this mode's level id and the final score.
        GPGScore submitted = PlayGameServices.SubmittedScores.Last();
        Assert.Equal("LEADERBOARD_ID_PLACEHOLDER_" + levelId, submitted.leaderboardId);
        Assert.Equal(score, submitted.value);
    }

    // Under a comma-decimal locale the first fall keeps the first tier's range; with the super star flag the next falls
    // take the tier's super star range.
    [Theory]
    [InlineData("Survival", 0.6f, 0.75f, 0.5f, 0.6f)]
    [InlineData("RapidForce", 0.65f, 0.8f, 0.5f, 0.6f)]
    [InlineData("Transformer", 0.65f, 0.8f, 0.6f, 0.7f)]
    public void FallTimesKeepTheirRangeUnderACommaLocaleAndInSuperStarMode(string mode, float min, float max, float superMin, float superMax)
    {
        TestGame.Boot();
        GameObject root = Play(mode);
        TestGame.InCommaLocale(() =>
        {
            Assert.InRange(Fall(root, false), min, max);
            MonoBehaviour script = root.GetComponents<MonoBehaviour>().First(c => c.GetType().Name == root.name);
            // GetField without binding flags finds only public fields, so isSuperStarMode must be
            // public on each mode script.
            script.GetType().GetField("isSuperStarMode").SetValue(script, true);
            Assert.InRange(Fall(root, false), superMin, superMax);
            Assert.InRange(Fall(root, false), superMin, superMax);
        });
    }

    [Theory]
    [InlineData("Survival")]
    [InlineData("RapidForce")]
    [InlineData("Transformer")]
    public void APickedUpRewardAddsItsCoinsAndSavesThem(string mode)
    {
        TestGame.Boot();
        GameObject root = Play(mode);
        string kind = PickReward(root);
        // A ruby pays 500, silver pays 2000 and any other kind pays 5000. The equality with
        // GameController.Coins assumes Boot leaves the coin count at zero.
        int coins = kind == "spriteRuby" ? 500 : kind == "spriteSilver" ? 2000 : 5000;
        Assert.Equal(coins, GameController.Coins);
        Assert.Equal(coins.ToString(), GameDataManager.instance.GetGameDataField("Coin"));
        // The reward animation text is the amount followed by a plus sign, for example "2000+".
        Assert.Equal(coins + "+", Get<GameObject>(root, "textRewardAnimation").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void TheTwelfthFallBringsAHeartThatGivesTwoHealth()
    {
        TestGame.Boot();
        GameObject root = Play("Survival");
        // One hit first lowers health to 70, so the heart's effect can be seen.
        Fall(root, true);
        AssertHealthBar(root, 70f, 1);
        // Misses run until successCount reaches 11, so the next dodged fall is the twelfth.
        while (Get<int>(root, "successCount") < 11)
        {
            Fall(root, false);
        }
        int coins = GameController.Coins;
        Assert.Equal("spriteHealth", PickReward(root));
        AssertHealthBar(root, 140f, 0);
        // The heart adds health but pays no coins.
        Assert.Equal(coins, GameController.Coins);
    }

    [Theory]
    [InlineData("Survival")]
    [InlineData("RapidForce")]
    [InlineData("Transformer")]
    public void TheCharacterFollowsADragFromItWithinTheField(string mode)
    {
        TestGame.Boot();
        Transform character = Get<GameObject>(Play(mode), "mCharacter").transform;
        // This drag continues the touch on the character that Play began.
        TestGame.Do("drag 2 -3");
        Assert.Equal(2f, character.position.x, 3);
        TestGame.Do("drag 2.3 -3", "drag -2.25 -3");
        Assert.Equal(2f, character.position.x, 3);
        // After the touch is released, a drag that starts on the background leaves the character
        // at 2.
        TestGame.Do("drag 2 -3", "up", "down ScreenCanvas/GamePlay_" + mode + "/Background", "drag -1 -3");
        Assert.Equal(2f, character.position.x, 3);
        // A new touch on the character lets the next drag move it to -1.
        TestGame.Do("up", "down 00_character", "drag -1 -3");
        Assert.Equal(-1f, character.position.x, 3);
    }

    [Theory]
    [InlineData("Survival")]
    [InlineData("RapidForce")]
    [InlineData("Transformer")]
    public void AHelmetAndAHealthPackFromTheShopAreWornAndUsedUpAtTheFirstFall(string mode)
    {
        TestGame.Boot();
        // The coin balance is set high enough for both purchases before the shop opens.
        GameController.Coins = 10000;
        TestGame.Do("click MainMenu OnShopButtonPressed", "wait 1", "click Shop OnWeaponTabSelected", "wait 1",
            "click Shop OnWeaponSelected 2", "wait 1", "click p_CommonPopup OnCloseBtnPressed", "wait 1",
            "click Shop OnHealthSelected 1", "wait 1", "click p_CommonPopup OnCloseBtnPressed", "wait 1", "click Shop OnCloseBtnPressed", "wait 1");
        Assert.Equal(2, PlayerPrefs.GetInt("current_helmet"));
        Assert.Equal(1, PlayerPrefs.GetInt("current_health"));
        GameObject root = Play(mode);
        // The helmet is expected as the character's second child.
        Transform helmet = Get<GameObject>(root, "mCharacter").transform.GetChild(1);
        Assert.Equal("SilverHelmet", helmet.name);
        tk2dSlicedSprite helmetBar = root.transform.Find("GamePlayArea/HelmetProgressBar/00_HelmetProgress").GetComponent<tk2dSlicedSprite>();

        // The first hit uses up both bought items: each usedCount becomes 1, each status 0, both
        // current_ keys 0, and the helmet bar drops to 62.5 while health stays full.
        Fall(root, true);
        foreach (string power in new[] { "Weapon", "Health" })
        {
            Assert.Equal(1, GameDataManager.instance.GetGameDataField(power, power == "Weapon" ? 2 : 1, "usedCount"));
            Assert.Equal(0, GameDataManager.instance.GetGameDataField(power, power == "Weapon" ? 2 : 1, "status"));
        }
        Assert.Equal(0, PlayerPrefs.GetInt("current_helmet"));
        Assert.Equal(0, PlayerPrefs.GetInt("current_health"));
        Assert.Equal(62.5f, helmetBar.dimensions.y, 2);
        Assert.Equal(helmet.GetComponent<tk2dSprite>().GetSpriteIdByName("Silver_1"), helmet.GetComponent<tk2dSprite>().spriteId);
        AssertHealthBar(root, 140f, 0);

        // The second hit breaks the helmet. Its bar goes to 0, the first child shows, and the
        // second child gets gravity and an x force of 50.
        Fall(root, true);
        Assert.Equal(0f, helmetBar.dimensions.y);
        Assert.True(helmet.GetChild(0).gameObject.activeSelf);
        Rigidbody half = helmet.GetChild(1).GetComponent<Rigidbody>();
        Assert.True(half.useGravity && !half.isKinematic);
        Assert.Equal(50f, half.addedForces[0].x);
        Assert.NotNull(EngineHost.Find("Base(Clone)"));

        // The third hit hides the helmet and removes the Base clone while health stays at 140.
        // Only the fourth hit lowers health to 70.
        Fall(root, true);
        Assert.False(helmet.gameObject.activeSelf || helmet.GetChild(0).gameObject.activeSelf || helmetBar.gameObject.activeInHierarchy);
        Assert.Null(EngineHost.Find("Base(Clone)"));
        AssertHealthBar(root, 140f, 0);
        Fall(root, true);
        AssertHealthBar(root, 70f, 1);
    }

    [Theory]
    [InlineData("Survival")]
    [InlineData("RapidForce")]
    [InlineData("Transformer")]
    public void PauseGameOverMenuAndTryAgainWork(string mode)
    {
        TestGame.Boot();
        GameObject root = Play(mode);
        string screen = "screens: [Prefabs/Screens/GamePlay_" + mode + "] ";
        // Both the pause button and the "pause" command must open the Pause window, stop time
        // while it is open and resume at time scale 1.
        foreach (string pause in new[] { "tap btn_pause", "pause" })
        {
            TestGame.Do(pause, "wait 2");
            Assert.StartsWith(screen + "windows: [Pause] coins", TestGame.State());
            Assert.Equal(0f, Time.timeScale);
            TestGame.Do("click Pause OnResumeClick", "wait 1");
            Assert.StartsWith(screen + "windows: [] coins", TestGame.State());
            Assert.Equal(1f, Time.timeScale);
        }
        TestGame.Do("down 00_character");

        Fall(root, true);
        Fall(root, true);
        // A "pause" issued after game over leaves only the game-over window open.
        TestGame.Do("wait 1", "pause", "wait 1");
        Assert.StartsWith(screen + "windows: [gameOver_Ios] coins", TestGame.State());
        TestGame.Do("click gameOver_Ios OnTryAgainButtonPressed", "wait 1");
        Assert.StartsWith(screen + "windows: [] coins", TestGame.State());
        // Try again resets the score to 0 and health to full. A new touch on the character then
        // shows the countdown again.
        Assert.Equal(0, Get<int>(root, "score"));
        AssertHealthBar(root, 140f, 0);
        TestGame.Do("down 00_character");
        Assert.True(Get<GameObject>(root, "countDown").activeSelf);

        Fall(root, true);
        Fall(root, true);
        TestGame.Do("wait 1", "click gameOver_Ios OnMenuButtonPressed", "wait 1");
        Assert.StartsWith("screens: [Prefabs/MainMenu] windows: [] coins", TestGame.State());
        // Going back to the menu removes the mode's screen object.
        Assert.Null(EngineHost.Find("GamePlay_" + mode));
    }
}
