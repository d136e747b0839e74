/*
 * Builds recolored copies of every player image set in Awake and hands out sprite sets by race,
 * class and color variant. RaceImage holds the source sets. SetImages fills
 * RaceImagesList[variant] by replacing each pixel that matches the race's palette with that
 * palette's entry at the variant index. PlayerImagesSet and GetBattleImage read those copies when
 * a variant number is in range and fall back otherwise. GetImageNumber recovers a variant number
 * from a sprite's pixels.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// プレイヤーIDに対応する画像セットをゲットする処理
/// </summary>
public class PlayerImageManager : MonoBehaviour
{
    /// <summary>
    /// Uncolored source sets, indexed first by (int)Race and then by (int)ClassJob.
    /// </summary>
    public ClassImage[] RaceImage = new ClassImage[4];
    /// <summary>
    /// Recolored copies, indexed by color number, then race, then class; SetImages writes into
    /// these nested arrays, so they must already exist at their full lengths when Awake runs.
    /// </summary>
    public RaceImages[] RaceImagesList = new RaceImages[6];

    /// <summary>
    /// Each palette serves both as the set of colors searched for in source pixels and, by index,
    /// as the replacement color of each variant, so it needs at least as many entries as there are
    /// variants.
    /// </summary>
    [SerializeField]
    private Color[] colorsHuman;
    [SerializeField]
    private Color[] colorsBeastman;
    [SerializeField]
    private Color[] colorsElf;

    [Serializable]
    public class ClassImage
    {
        public PlayerImages[] classImage = new PlayerImages[12];
    }

    [Serializable]
    public class RaceImages
    {
        public ClassImage[] RaceImage = new ClassImage[4];
    }


    /// <summary>
    /// Returns the recolored set when ImageNumber is a valid variant index. Otherwise it writes
    /// GetImageNumber's result for the uncolored battle sprite back into ImageNumber and returns
    /// variant 0 for this call. If that result is in range, later calls take the first branch; -1
    /// keeps them on this path.
    /// </summary>
    public PlayerImages PlayerImagesSet(BattlePlayer battlePlayer)
    {
        int selectNum = battlePlayer.ImageNumber;

        if (0 <= selectNum && selectNum < RaceImagesList.Length)
        {
            return RaceImagesList[selectNum].RaceImage[(int)battlePlayer.BattleParameter.Race].classImage[(int)battlePlayer.BattleParameter.ClassJob];
        }

        battlePlayer.ImageNumber = GetImageNumber(RaceImage[(int)battlePlayer.BattleParameter.Race].classImage[(int)battlePlayer.BattleParameter.ClassJob].Battle, battlePlayer.BattleParameter.Race);
        return RaceImagesList[0].RaceImage[(int)battlePlayer.BattleParameter.Race].classImage[(int)battlePlayer.BattleParameter.ClassJob];
    }

    /// <summary>
    /// Same lookup for a single battle sprite, but an out-of-range colorNum such as -1 gives the
    /// uncolored source sprite instead of variant 0.
    /// </summary>
    public Sprite GetBattleImage(Race race, ClassJob job, int colorNum)
    {
        if (0 <= colorNum && colorNum < RaceImagesList.Length)
        {
            return RaceImagesList[colorNum].RaceImage[(int)race].classImage[(int)job].Battle;
        }
        return RaceImage[(int)race].classImage[(int)job].Battle;

    }


    /// <summary>
    /// Scans the sprite's whole texture in pixel order and returns the palette index that the first
    /// matching pixel exactly equals, or -1 if no pixel matches. Races other than the three listed
    /// use the human palette. Example: if the first matching pixel of an elf sprite equals
    /// colorsElf[3], the result is 3.
    /// </summary>
    public int GetImageNumber(Sprite sprite, Race race)
    {
        Color[] baseColors;

        if (race == Race.ヒューマン)
        {
            baseColors = colorsHuman;
        }
        else if (race == Race.じゅうじん)
        {
            baseColors = colorsBeastman;
        }
        else if (race == Race.エルフ)
        {
            baseColors = colorsElf;
        }
        else
        {
            baseColors = colorsHuman;
        }
        int colorNum = -1;
        Color[] baseSpriteColor = sprite.texture.GetPixels();
        for (int i = 0; i < baseSpriteColor.Length; i++)
        {
            for (int j = 0; j < baseColors.Length; j++)
            {
                if (baseColors[j] == baseSpriteColor[i])
                {
                    colorNum = j;
                    break;
                }
            }
            if (colorNum != -1)
            {
                break;
            }
        }
        return colorNum;
    }


    void Awake()
    {
        SetImages();
    }

    /// <summary>
    /// Runs once from Awake and gives every variant, race and class its own new PlayerImages and
    /// textures.
    /// </summary>
    private void SetImages()
    {
        for (int colorNum = 0; colorNum < RaceImagesList.Length; colorNum++)
        {
            for (int raceId = 0; raceId < RaceImagesList[colorNum].RaceImage.Length; raceId++)
            {
                for (int classID = 0; classID < RaceImagesList[colorNum].RaceImage[raceId].classImage.Length; classID++)
                {
                    PlayerImages playerImagesTemp = new PlayerImages();
                    Color[] baseColors;
                    Color color;
                    PlayerImages imageSet = RaceImage[raceId].classImage[classID];

                    if (raceId == (int)Race.ヒューマン)
                    {
                        baseColors = colorsHuman;
                        color = colorsHuman[colorNum];
                    }
                    else if(raceId == (int)Race.じゅうじん)
                    {
                        baseColors = colorsBeastman;
                        color = colorsBeastman[colorNum];
                    }
                    else if (raceId == (int)Race.エルフ)
                    {
                        baseColors = colorsElf;
                        color = colorsElf[colorNum];
                    }
                    else
                    {
                        baseColors = colorsHuman;
                        color = colorsHuman[colorNum];
                    }

                    playerImagesTemp.FieldFrontA = ReplaceSpriteColor(imageSet.FieldFrontA, baseColors, color);
                    playerImagesTemp.FieldFrontB = ReplaceSpriteColor(imageSet.FieldFrontB, baseColors, color);
                    playerImagesTemp.FieldFrontC = ReplaceSpriteColor(imageSet.FieldFrontC, baseColors, color);
                    playerImagesTemp.FieldLeftD = ReplaceSpriteColor(imageSet.FieldLeftD, baseColors, color);
                    playerImagesTemp.FieldLeftE = ReplaceSpriteColor(imageSet.FieldLeftE, baseColors, color);
                    playerImagesTemp.FieldBackF = ReplaceSpriteColor(imageSet.FieldBackF, baseColors, color);
                    playerImagesTemp.FieldBackG = ReplaceSpriteColor(imageSet.FieldBackG, baseColors, color);
                    playerImagesTemp.FieldBackH = ReplaceSpriteColor(imageSet.FieldBackH, baseColors, color);
                    playerImagesTemp.Battle = ReplaceSpriteColor(imageSet.Battle, baseColors, color);
                    playerImagesTemp.BattleAction = ReplaceSpriteColor(imageSet.BattleAction, baseColors, color);
                    playerImagesTemp.BattleDamage = ReplaceSpriteColor(imageSet.BattleDamage, baseColors, color);
                    // The dead and stone sprites are shared with the source set unchanged.
                    playerImagesTemp.BattleDead = imageSet.BattleDead;
                    playerImagesTemp.BattleDown = ReplaceSpriteColor(imageSet.BattleDown, baseColors, color);
                    playerImagesTemp.BattleStone = imageSet.BattleStone;
                    playerImagesTemp.BattleWalk = ReplaceSpriteColor(imageSet.BattleWalk, baseColors, color);

                    RaceImagesList[colorNum].RaceImage[raceId].classImage[classID] = playerImagesTemp;
                }

            }
        }

    }
    Sprite ReplaceSpriteColor(Sprite baseSprite, Color[] baseColors, Color color)
    {
        // Copies the whole source texture, not just the sprite's rect, into a new point-filtered
        // texture; GetPixels needs the source texture to be readable.
        Texture2D texture = baseSprite.texture;
        Color[] baseSpriteColor = texture.GetPixels();
        Texture2D spriteTexture = new Texture2D(texture.width, texture.height);
        spriteTexture.filterMode = FilterMode.Point;
        // Read only to get an array of the right size; every entry is overwritten below.
        Color[] colors = spriteTexture.GetPixels();

        for (int i = 0; i < baseSpriteColor.Length; i++)
        {
            // Every pixel equal to any palette entry becomes the one variant color, so several
            // palette shades collapse into a single color; all other pixels copy unchanged.
            if (baseColors.Contains(baseSpriteColor[i]))
            {
                colors[i] = color;
            }
            else
            {
                colors[i] = baseSpriteColor[i];
            }
        }


        spriteTexture.SetPixels(colors);
        spriteTexture.Apply();
        // The sprite spans the full texture with a centered pivot at 16 pixels per unit, whatever
        // the source sprite's rect and pivot were.
        return Sprite.Create(spriteTexture, new Rect(0f, 0f, spriteTexture.width, spriteTexture.height), new Vector2(0.5f, 0.5f), 16);
    }






}
