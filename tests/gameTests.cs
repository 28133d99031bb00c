/*
 * Each test plays the whole game through main.run, feeding scripted console commands, and then
 * checks the printed sounds, GUI text and character fields. xUnit builds a new instance for every
 * test, so the constructor deletes the saved prefs file before each one and high scores start
 * empty. play splits the output into one piece per show command. The helpers cut a piece down to
 * its field, list the cells holding one letter in game coordinates, and read numbers that follow a
 * label. Waits advance the game in frames of 0.02 seconds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Plays the game through its own start, on console commands, one job a test.</summary>
public class gameTests
{
    /// <summary>
    /// These are click commands at the screen-pixel centres of menu buttons, the same positions
    /// that GUI.Button prints next to each button's text.
    /// </summary>
    const string start = "click 512 288\n", nextMap = "click 800 416\n", previousMap = "click 224 416\n";

    public gameTests() => File.Delete(PlayerPrefs.file);

    /// <summary>The output of a run, cut after each show's field.</summary>
    static string[] play(string commands)
    {
        var output = new StringWriter();
        main.run(new StringReader(commands), output);
        // The lookbehind splits just after each block of 37 field rows of 53 cells, each cell
        // being '.', 'w', 'i' or 'x'. Every piece except the last therefore ends with one shown
        // field. The last piece holds whatever came after the final show, which is why some tests
        // skip it.
        return Regex.Split(output.ToString(), @"(?<=(?:^[.wix]{53}\n){37})", RegexOptions.Multiline);
    }

    static string frames(int count) => string.Concat(Enumerable.Repeat("wait 0.02\nshow\n", count));

    /// <summary>
    /// Each field row is 53 cells plus a newline, so the field is the last 37 × 54 characters of a
    /// piece.
    /// </summary>
    static string field(string shown) => shown[^(37 * 54)..];

    static List<(int x, int y)> cells(string shown, char what)
    {
        var rows = field(shown).Split('\n');
        // This inverts show's mapping: a row index y becomes 18 - y and a column x becomes x - 26.
        // For example, the top-left cell (0, 0) becomes (-26, 18).
        return (from y in Enumerable.Range(0, 37) from x in Enumerable.Range(0, 53) where rows[y][x] == what select (x - 26, 18 - y)).ToList();
    }

    static int number(string shown, string label) => int.Parse(Regex.Match(shown, label + @": (\d+)").Groups[1].Value);

    [Fact]
    public void menuArrowsWrapMapAndSpeedAndChooseTheGame()
    {
        var shown = play(nextMap + "wait 0.2\nshow\n" + previousMap + previousMap + "show\n" + nextMap + "click 224 480\nshow\nclick 800 480\nwait 0.02\nshow\nclick 224 480\n" + start + "wait 0.3\nshow\n");
        Assert.Contains("MAP:\n1\n", shown[0]);
        // The border is a top and a bottom row of 53 walls each, plus one wall at each end of the
        // 35 rows between them.
        Assert.Equal(2 * 53 + 2 * 35, cells(shown[0], 'w').Count);
        Assert.StartsWith(new string('w', 53), field(shown[0]));
        Assert.Contains("MAP:\n5\n", shown[1]);
        Assert.Contains("sound: click\n", shown[2]);
        Assert.Contains("MAP:\n0\n", shown[2]);
        Assert.Contains("SPEED:\nV V FAST\n", shown[2]);
        Assert.Contains("SPEED:\nSLOW\n", shown[3]);
        Assert.Contains(cells(shown[4], 'x'), c => c.y >= 6);
    }

    [Fact]
    public void controlsShowTheKeysAndGoBack()
    {
        var shown = play("click 512 672\nwait 0.1\nshow\nclick 96 672\nwait 0.1\nshow\n");
        Assert.Contains("[W = UP   \n\nA = DOWN \n\nS = LEFT \n\nD = RIGHT", shown[0]);
        Assert.DoesNotContain("START GAME", shown[0]);
        Assert.Contains("[START GAME] 512,288", shown[1]);
    }

    [Fact]
    public void snakeStepsUpTurnsWrapsAndIgnoresAReversal()
    {
        var shown = play(start + "wait 0.3\nkey a\nwait 0.3\nshow\nkey d\nwait 0.3\nkey w\n" + frames(130));
        Assert.All(shown[..^1], s => Assert.Equal(3, cells(s, 'x').Count));
        Assert.All(cells(shown[0], 'x'), c => Assert.Equal(0, c.x));
        // The field's top row is y = 18 and its bottom row is y = -18. A snake at y = 17, 18 and
        // -18 has therefore crossed the top edge and come back in at the bottom.
        Assert.Contains(shown, s => cells(s, 'x').Select(c => c.y).Order().SequenceEqual(new[] { -18, 17, 18 }) && cells(s, 'x').All(c => c.x > 0));
    }

    [Fact]
    public void eatingScoresOnePlusTheBonusLeftAndPlacesANewItem()
    {
        var shown = play(start + "wait 1.7\n" + frames(60));
        var eaten = shown.First(s => s.Contains("sound: collect"));
        Assert.Equal((1, 25, 1), (number(eaten, "SCORE"), number(eaten, "BONUS"), number(eaten, "HIGH")));
        Assert.Equal(4, cells(eaten, 'i').Count);
        var scores = Enumerable.Range(1, shown.Length - 2).Where(i => number(shown[i], "SCORE") != number(shown[i - 1], "SCORE")).ToList();
        Assert.True(scores.Count >= 2);
        // Every rise in score must equal the previous piece's bonus plus one.
        Assert.All(scores, i => Assert.Equal(number(shown[i - 1], "BONUS") + 1, number(shown[i], "SCORE") - number(shown[i - 1], "SCORE")));
    }

    [Fact]
    public void dyingOnAWallEndsTheGameAndKeepsTheHighScore()
    {
        var shown = play(nextMap + "wait 0.2\n" + start + "wait 3\nshow\n");
        Assert.Contains("DIED\nsound: die\n", shown[0]);
        Assert.Contains("[START GAME]", shown[0]);
        Assert.Contains("HIGH SCORE:00001", shown[0]);
        Assert.Empty(cells(shown[0], 'x'));
        // A fresh run reads the prefs file left by the first run, so the high score has to survive
        // it.
        Assert.Contains("HIGH SCORE:00001", play(nextMap + "wait 0.1\nshow\n")[0]);
    }

    [Fact]
    public void pauseFreezesTheSnakeUntilPressedAgain()
    {
        var shown = play(start + "wait 0.5\nkey p\nshow\nwait 0.5\nshow\nkey p\nwait 0.3\nshow\n");
        Assert.Contains("sound: pause\n", shown[0]);
        Assert.Equal(field(shown[0]), field(shown[1]));
        Assert.Contains("sound: unpause\n", shown[2]);
        Assert.NotEqual(field(shown[1]), field(shown[2]));
    }

    [Fact]
    public void quitSavesAndEndsTheRun()
    {
        Assert.DoesNotContain("[X]", play("click 96 672\nshow\n")[0]);
        // Quitting must have written the prefs file, one "key value" line per entry, as
        // PlayerPrefs.Save writes it.
        Assert.Contains("highScore5 0", File.ReadAllText(PlayerPrefs.file));
    }
}
