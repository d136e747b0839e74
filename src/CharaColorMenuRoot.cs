/*
 * Previews one sprite per color variant for a given race and class, and records the variant under
 * the cursor in ImageNumber. Race and ClassJob must be assigned by the calling menu before
 * ChangeMenuRoot runs SetImages.
 */
using UnityEngine;

public class CharaColorMenuRoot : MenuRoot
{
    public int ImageNumber;
    [SerializeField]
    BattlePlayerImage[] battlePlayerImages;
    public Race Race;
    public ClassJob ClassJob;
    protected override void IndexSetting(){
        base.IndexSetting();
        ImageNumber = _index;
    }
    public override void ChangeMenuRoot()
    {
        base.ChangeMenuRoot();
        SetImages();
    }
    private void SetImages()
    {
        int RaceNumber = (int)Race;
        int ClassNumber = (int)ClassJob;
        // Image slot i is paired with RaceImagesList entry i, so the cursor position stored in
        // ImageNumber is also the variant index.
        for (int i = 0; i < battlePlayerImages.Length; i++)
        {
            battlePlayerImages[i].SetImages(RPGSceneManager.PlayerImageManager.RaceImagesList[i].RaceImage[RaceNumber].classImage[ClassNumber]);
        }
    }
}
