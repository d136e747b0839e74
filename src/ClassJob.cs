/// <summary>
/// Classes, in the order of InitParameterManager.ClassParameters and the class images. 0 is the
/// hero, the class menus show 1 onward, 0 to 8 are the classes the title screen draws, and the
/// classes from けんせい on stay hidden until someone has them.
/// </summary>
public enum ClassJob
{
    ゆうしゃ,
    せんし,
    まじゅつし,
    そうりょ,
    たんけんか,
    にんじゃ,
    さむらい,
    パラディン,
    けんじゃ,
    けんせい,
    王,
    Monster,
}
