/*
 * Builds the RPGScene movie players. InsertMovie puts a VideoPlayer on a full-screen Movie object
 * and hands it two clips plus six text positions (center, two left, two right, bottom). Ending
 * builds its own canvas and animator, an end movie, captions, a per-character name and skill
 * display, and a skip guide with a bar.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>The two movie players of RPGScene: the story insert movie and the ending.</summary>
public static partial class Scenes
{
    static InsertMovie InsertMovie(GameObject parent)
    {
        var movie = Ui.Add<InsertMovie>("InsertMovie", parent);
        var go = movie.gameObject;
        var movieObj = Picture(Ui.Obj("Movie", go));   // the video covers the screen
        // Both clips go to fields rather than to the player, so the component chooses which one to
        // play.
        Ui.Fields(movie, "vp", Ui.Add<VideoPlayer>("VideoPlayer", movieObj), "insert", new VideoClip("InsertMovie", 10), "event9F", new VideoClip("Event9F", 10),
            "textMeshCenter", Ui.Text("Center", movieObj), "textMeshLeft1", Ui.Text("Left1", movieObj), "textMeshLeft2", Ui.Text("Left2", movieObj),
            "textMeshRight1", Ui.Text("Right1", movieObj), "textMeshRight2", Ui.Text("Right2", movieObj), "textMeshBottom", Ui.Text("Bottom", movieObj),
            "movieObj", movieObj, "maskObj", Ui.Obj("Mask", go));
        return movie;
    }

    static Ending Ending(GameObject parent, GameObject prefabs)
    {
        var ending = Ui.Add<Ending>("Ending", parent);
        var go = ending.gameObject;
        // Unlike InsertMovie, this Movie object is not passed through Picture.
        var movieObj = Ui.Obj("Movie", go);
        var caption1 = Ui.Obj("Caption1", movieObj);
        var skip = Ui.Obj("Skip", go);
        var charaSkill = Ui.Add<RectTransform>("CharaSkillObj", movieObj);
        var player = Ui.Add<VideoPlayer>("VideoPlayer", movieObj);
        // The ending clip is set on the player directly, not through a field.
        player.clip = new VideoClip("EndingMovie", 240);
        // playerImagePrefab is built under prefabs, not under the ending. Its copies go under
        // Players.
        Ui.Fields(ending, "canvas", go.AddComponent<Canvas>(), "animator", go.AddComponent<Animator>(),
            "vp", player, "movieObj", movieObj, "maskObj", Ui.Obj("Mask", go),
            "playerImagePrefab", PlayerImage("EndingPlayerImage", prefabs), "playerImageParentObj", Ui.Obj("Players", movieObj),
            "charaName", Ui.Text("CharaName", movieObj), "charaSkill", Ui.Text("CharaSkill", charaSkill.gameObject), "charaSkillObj", charaSkill,
            "caption1Obj", caption1, "caption1", Ui.Text("Caption1", caption1), "caption2", Ui.Text("Caption2", movieObj),
            "caption3", Ui.Text("Caption3", movieObj), "caption4", Ui.Text("Caption4", movieObj), "caption5", Ui.Text("Caption5", movieObj),
            "skipCaption", KeyGuide("SkipCaption", skip), "skipObj", skip, "skipBarBase", Ui.Add<Image>("SkipBarBase", skip),
            "skipBar", Ui.Add<Image>("SkipBar", skip));
        return ending;
    }
}
