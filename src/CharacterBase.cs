/*
 * Base for map characters that move one grid cell per step, drawn by eight directional sprite
 * renderers and animated through an Animator. MoveCo is the step routine. It chooses between
 * turning, pausing before a box, opening a door, running a tile event, bumping a wall or sliding
 * one cell, and subclasses hook in through MovingEvent, IsMovable and MoveEvent. The animation
 * helpers only store a trigger name and flip the x scale, and Update forwards a changed trigger to
 * the Animator. Cell positions come from the transform minus a fixed offset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBase : MonoBehaviour
{
    protected RPGSceneManager rpgSceneManager;

    /// <summary> カメラ移動のスピード </summary>
    [SerializeField] float speedCamera;

    protected virtual void Start()
    {
        PlayerDirection = new Vector3Int(0, -1, 0);
    }

    protected virtual void Update()
    {
        // A trigger is sent only when its name changes, so calling StopAnime every frame does not
        // restart the same clip. Both names start null, so nothing fires until a helper runs.
        if (triggerName != oldTriggerName)
        {
            Animator.SetTrigger(triggerName);
            oldTriggerName = triggerName;
        }
    }

    protected RPGSceneManager RPGSceneManager
    {
        get
        {
            // The scene manager is found by object name once and then cached. Find runs again only
            // while the cached reference is null.
            if (rpgSceneManager == null)
            {
                rpgSceneManager = GameObject.Find("RPGScene").GetComponent<RPGSceneManager>();
            }
            return rpgSceneManager;
        }
    }

    protected Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = GetComponent<Animator>();
            }
            return animator;
        }
    }

    public bool IsMoving
    {
        get
        {
            return isMoving;
        }
    }

    public bool IsHide
    {
        get
        {
            return isHide;
        }

        set
        {
            // Hiding disables all eight renderers. Showing them again also resets the character to
            // the standing pose for its current facing.
            isHide = value;
            FieldFrontA.enabled = !value;
            FieldFrontB.enabled = !value;
            FieldFrontC.enabled = !value;
            FieldLeftD.enabled = !value;
            FieldLeftE.enabled = !value;
            FieldBackF.enabled = !value;
            FieldBackG.enabled = !value;
            FieldBackH.enabled = !value;
            if (!value)
            {
                StopAnime(PlayerDirection);
            }
        }
    }

    /// <summary>
    /// プレイヤーの画像をセットする
    /// </summary>
    public void SetImage(PlayerImages images = null)
    {
        //引数に画像があれば差し替える
        if (images != null)
        {
            PlayerImages = images;
        }
        // Passing null reapplies the image set already stored. If none has ever been stored, the
        // renderers keep their current sprites.
        if (PlayerImages == null)
        {
            return;
        }
        FieldFrontA.sprite = PlayerImages.FieldFrontA;
        FieldFrontB.sprite = PlayerImages.FieldFrontB;
        FieldFrontC.sprite = PlayerImages.FieldFrontC;
        FieldLeftD.sprite = PlayerImages.FieldLeftD;
        FieldLeftE.sprite = PlayerImages.FieldLeftE;
        FieldBackF.sprite = PlayerImages.FieldBackF;
        FieldBackG.sprite = PlayerImages.FieldBackG;
        FieldBackH.sprite = PlayerImages.FieldBackH;
    }

    public int GetLayer
    {
        get
        {
            // Only the first renderer is read, because SetLayer always writes the same id to all
            // eight.
            return FieldFrontA.sortingLayerID;
        }
    }

    public void SetLayer(int id)
    {
        FieldFrontA.sortingLayerID = id;
        FieldFrontB.sortingLayerID = id;
        FieldFrontC.sortingLayerID = id;
        FieldLeftD.sortingLayerID = id;
        FieldLeftE.sortingLayerID = id;
        FieldBackF.sortingLayerID = id;
        FieldBackG.sortingLayerID = id;
        FieldBackH.sortingLayerID = id;
    }

    public Vector3Int PlayerDirection
    {
        get;
        set;
    }

    /// <summary>
    /// 進んでいるマスの座標
    /// </summary>
    public Vector3Int TargetPosInt
    {
        // The (int) cast truncates toward zero. For example, 2.9 gives 2 and -0.5 gives 0.
        get { return new Vector3Int((int)targetPos.x, (int)targetPos.y, 0); }
    }

    public Vector3Int Pos
    {
        get { return new Vector3Int((int)PosFloat.x, (int)PosFloat.y, 0); }
        set
        {
            // The transform sits 0.5 right and 0.6875 up from the cell corner, so cell (3,4) is
            // drawn at world (3.5,4.6875). PosFloat strips the same offset when read.
            transform.position = value + new Vector3(0.5f, 0.6875f, 0);
        }
    }

    public Vector3 PosFloat
    {
        get { return transform.position - new Vector3(0.5f, 0.6875f, 0); }
        set
        {
            transform.position = value + new Vector3(0.5f, 0.6875f, 0);
        }
    }

    /// <summary> 歩くスピード </summary>
    [SerializeField] protected float speed = 3;

    /// <summary> 正面向きで止まる </summary>
    private static readonly string stopFront = "StopFrontTrigger";
    /// <summary> 正面向きで動く  </summary>
    private static readonly string moveFront = "MoveFrontTrigger";
    /// <summary> 背面向きで止まる </summary>
    private static readonly string stopBack = "StopBackTrigger";
    /// <summary> 背面向きで動く  </summary>
    private static readonly string moveBack = "MoveBackTrigger";
    /// <summary> 左右向きで止まる </summary>
    private static readonly string stopLR = "StopLRTrigger";
    /// <summary> 左右向きで動く  </summary>
    private static readonly string moveLR = "MoveLRTrigger";

    /// <summary> アニメーター </summary>
    protected Animator animator;
    /// <summary> 現在トリガーの名称 </summary>
    string triggerName;
    /// <summary> 前回セットした時のトリガーの名称 </summary>
    string oldTriggerName;

    /// <summary> 現在のマスデータ </summary>
    protected Map.Mass massData;
    /// <summary> 現在いるマスのミミック相当のマスデータ </summary>
    protected Map.Mass massDataCurrent;
    /// <summary> キャラの前のマスのミミック相当のマスデータ </summary>
    protected Map.Mass massDataFront;

    /// <summary> このキャラクターがプレイヤーかどうか </summary>
    protected bool isPlayer;
    /// <summary> キャラクターが動いている間はtrue </summary>
    [SerializeField] protected bool isMoving;

    /// <summary> トラップは発動しなかったが、攻撃だけしたフラグ </summary>
    private bool isMovingToTrap;

    public PlayerImages PlayerImages;

    /// <summary> キャラの画像 </summary>
    [SerializeField] protected SpriteRenderer FieldFrontA;
    [SerializeField] protected SpriteRenderer FieldFrontB;
    [SerializeField] protected SpriteRenderer FieldFrontC;
    [SerializeField] protected SpriteRenderer FieldLeftD;
    [SerializeField] protected SpriteRenderer FieldLeftE;
    [SerializeField] protected SpriteRenderer FieldBackF;
    [SerializeField] protected SpriteRenderer FieldBackG;
    [SerializeField] protected SpriteRenderer FieldBackH;

    /// <summary> 非表示かどうか </summary>
    bool isHide;

    /// <summary> 向きを変えるときのバッファ取り用 </summary>
    protected Vector3Int directionBuf;

    /// <summary>
    /// Destination of the current step in cell space, without the sprite offset. SetPosition and
    /// the step loops write it, and TargetPosInt reads it.
    /// </summary>
    protected Vector3 targetPos;
    /// <summary> 進んでいるマスの座標 =TargetPosIntを1フレーム遅れで見た値（イベント発生時のバッファ） </summary>
    public Vector3Int TargetPosIntOld;
    


    /// <summary>
    /// ワープ時なんかに使う。プレイヤーの座標をセットする
    /// </summary>
    /// <param name="pos"></param>
    public void SetPosition(Vector3Int pos)
    {
        // Setting targetPos and TargetPosIntOld together with the position makes TargetPosIntOld
        // equal TargetPosInt. The NPC code reads that as standing between steps.
        Pos = pos;
        targetPos = pos;
        TargetPosIntOld = pos;
        if (isPlayer)
        {
            SetCamera();
        }
    }

    public IEnumerator SetDirection(float waitTime, Vector3Int pos)
    {
        // Coroutine overload that waits waitTime seconds, then turns and plays the standing pose.
        yield return new WaitForSeconds(waitTime);
        PlayerDirection = pos;
        StopAnime(PlayerDirection);
    }

    /// <summary>
    /// 移動コルーチン
    /// 移動不可攻撃するか、移動開始したら　→　Playerクラスで、移動開始ごとに処理を行う
    /// </summary>
    /// <returns></returns>
    protected IEnumerator MoveCo(Vector3Int direction)
    {
        // A zero direction means no input. It only refreshes the standing pose, and only when no
        // step is running.
        if (direction == Vector3Int.zero)
        {
            if (!isMoving)
            {
                //移動停止したらここに入る。プレイヤーの向きを変え、止まるアニメーションを再生する
                StopAnime(PlayerDirection);
            }
            yield break;
        }

        // 移動中に、ボタンが押されたら、バッファに方向を格納して終了
        if (isMoving)
        {
            // Input that arrives mid-step is stored and the call returns. The stored value also
            // feeds the turn check below.
            directionBuf = direction;
            yield break;
        }

        //移動先のマスが宝箱か
        massData = RPGSceneManager.ActiveMap.GetMassData(Pos + direction);

        // A cell counts as a box when its trap tile's trap is still closed, or when its
        // trapFlagTile is the same tile as noneObjTile.
        bool massIsTreasureBox = (massData.trapTile != null && !massData.trap.IsOpen) || (massData.trapFlagTile != null && massData.trapFlagTile == massData.noneObjTile);



        //移動先のマスがトラップで、向きを変えた直後じゃなかったら攻撃する
        //または、移動先のマスがトラップフラグで、ミミックの上が乗りのマスだったら攻撃する
        if (!isMovingToTrap && PlayerDirection == direction && massIsTreasureBox)
        {
            StopAnime(PlayerDirection);
            yield return new WaitForSeconds(0.35f);
            isMovingToTrap = true;
            yield break;
        }

        //キャラの向きが、移動する向きと違い、バッファにも入ってなかったら向きを変える
        //bufが入っていない時だけなのは、移動先トラップがある場合に向きを変えずに移動するのを可能にするため
        else if (PlayerDirection != direction && directionBuf != direction)
        {
            isMoving = true;
            PlayerDirection = direction;
            directionBuf = direction;
            StopAnime(PlayerDirection);
            yield return new WaitForSeconds(0.05f);
            isMoving = false;

        }
        //移動先がドアだったら
        else if (massData.isDoor && isPlayer)
        {
            isMoving = true;
            PlayerDirection = direction;
            directionBuf = direction;
            StopAnime(PlayerDirection);
            //ドアを開く
            yield return RPGSceneManager.MapManager.OpenDoor(Pos + direction);
            isMoving = false;
        }
        //移動先にマスイベントがあれば
        else if (massData.mapEventTile != null && massData.mapEventTile.IsTouchEvent(direction) && isPlayer)
        {
            isMoving = true;
            PlayerDirection = direction;
            directionBuf = direction;
            StopAnime(PlayerDirection);
            //マスイベントを実行
            yield return massData.mapEventTile.TouchTile(this as Player, direction);
            isMoving = false;
        }
        //移動先のマスが進入不可
        else if (!IsMovable(massData))
        {
            isMoving = true;
            PlayerDirection = direction;
            directionBuf = direction;
            // A bump plays the walking trigger at half speed. Only the player also calls HitWall.
            HitAnime(PlayerDirection);
            //移動先の壁にぶつかったときの処理
            if (isPlayer)
            {
                yield return RPGSceneManager.MapManager.HitWall(Pos + direction);
            }
            isMoving = false;
        }
        //移動開始
        else
        {
            isMoving = true;
            isMovingToTrap = false;
            PlayerDirection = direction;
            directionBuf = direction;
            MoveAnime(PlayerDirection);
            // MovingEvent runs before the position changes, so overrides see the starting cell.
            MovingEvent(PlayerDirection);
            targetPos = PosFloat + direction;
            while (true)
            {
                // The loop snaps to the target when less than one frame's travel remains. For
                // example, at speed 3 and 60 fps one frame moves 0.05. It also snaps when more
                // than 2 units remain, as when Pos was changed directly during the step.
                if ((targetPos - PosFloat).magnitude < speed * Time.deltaTime || (targetPos - PosFloat).magnitude > 2)
                {
                    PosFloat = targetPos;
                    // TargetPosIntOld catches up with TargetPosInt only here, so the two differ
                    // for the whole step.
                    TargetPosIntOld = TargetPosInt;
                    SetCamera();
                    break;
                }
                PosFloat += (Vector3)direction * speed * Time.deltaTime;
                SetCamera();
                yield return null;
            }

            // isMoving stays true during MoveEvent, so buffered input cannot start another step
            // until the post-move event ends.
            yield return MoveEvent();

            isMoving = false;
        }
    }
    /// <summary>
    /// 移動開始時のイベント。
    /// </summary>
    /// <param name="dir"></param>
    protected virtual void MovingEvent(Vector3Int dir)
    {

    }

    /// <summary>
    /// 引数に渡されたマスデータの進入可否を判定
    /// </summary>
    /// <param name="mass"></param>
    /// <returns></returns>
    protected virtual bool IsMovable(Map.Mass mass)
    {
        return mass.isMovable;
    }

    /// <summary>
    /// 移動後するイベント(プレイヤー）
    /// </summary>
    /// <returns></returns>
    public virtual IEnumerator MoveEvent()
    {
        yield return null;
    }

    /// <summary>
    /// カメラの移動。マップの切り替わりでは瞬時に切り替えないと残像が見えるので、そういうときはSetCameraを使用する。
    /// </summary>
    protected void CameraMove()
    {
        if(!isPlayer)
        {
            return;
        }
        //フィールドでは16マス単位でカメラを移動する
        Vector3Int vec3Int = Vector3Int.zero;
        // On Field maps the camera glides toward a 16-cell screen grid. Adding 808 before the
        // integer division keeps the sum positive for cells down to -808. For example, Pos.x from
        // -8 to 7 gives 6, from 8 to 23 gives 22, and Pos.y from -8 to 7 gives 0.
        if (RPGSceneManager.ActiveMap.gameObject.CompareTag("Field"))
        {
            vec3Int.x = (Pos.x + 808) / 16 * 16 - 800 + 6;
            vec3Int.y = (Pos.y + 808) / 16 * 16 - 800 ;
            vec3Int.z = 0;
            Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, RPGSceneManager.ActiveMap.Grid.CellToWorld(vec3Int) + Vector3.forward * -10, speedCamera * Time.deltaTime);
        }
        else
        {
            // On other maps the camera jumps straight to the character, shifted 6 units right.
            Camera.main.transform.position = transform.position + Vector3.forward * -10 + new Vector3Int(6, 0, 0);
        }
    }

    public void SetCamera()
    {
        if (!isPlayer)
        {
            return;
        }
        // The camera is placed instantly. Subtracting 0.1875 from the 0.6875 sprite offset puts it
        // at cell y + 0.5, and at 6 units right of the character.
        Camera.main.transform.position = new Vector3(transform.position.x + 6, transform.position.y - 0.1875f, -10);
    }

    /// <summary>
    /// 最後に向いていた方向を向いて止まる。会話イベント時に向きを仕立てる時に使用
    /// </summary>
    public void StopAnimation()
    {
        StopAnime(PlayerDirection);
    }

    protected void MoveAnime(Vector3Int pos)
    {
        Animator.speed = 1;
        
        // The right-facing pose reuses the left-right clip, mirrored with a -1 x scale. A zero or
        // diagonal vector matches no branch and keeps the previous trigger and scale.
        if (pos.x == 1 && pos.y == 0)
        {
            transform.localScale = new Vector2(-1, 1);
            triggerName = moveLR;
        }
        else if (pos.x == -1 && pos.y == 0)
        {
            transform.localScale = new Vector2(1, 1);
            triggerName = moveLR;
        }
        else if (pos.x == 0 && pos.y == 1)
        {
            transform.localScale = new Vector2(1, 1);
            triggerName = moveBack;
        }
        else if (pos.x == 0 && pos.y == -1)
        {
            transform.localScale = new Vector2(1, 1);
            triggerName = moveFront;
        }
    }

    protected void StopAnime(Vector3Int pos)
    {
        //歩くアニメーションと止まっている状態用アニメーションの2種類ある
        Animator.speed = 1;

        //右向きの止まっているアニメーション
        if (pos.x == 1 && pos.y == 0)
        {
            transform.localScale = new Vector2(-1, 1);
            triggerName = stopLR;
        }
        else if (pos.x == -1 && pos.y == 0)
        {
            transform.localScale = new Vector2(1, 1);
            triggerName = stopLR;
        }
        else if (pos.x == 0 && pos.y == 1)
        {
            transform.localScale = new Vector2(1, 1);
            triggerName = stopBack;
        }
        else if (pos.x == 0 && pos.y == -1)
        {
            transform.localScale = new Vector2(1, 1);
            triggerName = stopFront;
        }
    }


    protected void HitAnime(Vector3Int pos)
    {
        // Half speed lasts until StopAnime or MoveAnime sets the speed back to 1.
        Animator.speed = 0.5f; 
        if (pos.x == 1 && pos.y == 0)
        {
            transform.localScale = new Vector2(-1, 1);
            triggerName = moveLR;
        }
        else if (pos.x == -1 && pos.y == 0)
        {
            transform.localScale = new Vector2(1, 1);
            triggerName = moveLR;
        }
        else if (pos.x == 0 && pos.y == 1)
        {
            transform.localScale = new Vector2(1, 1);
            triggerName = moveBack;
        }
        else if (pos.x == 0 && pos.y == -1)
        {
            transform.localScale = new Vector2(1, 1);
            triggerName = moveFront;
        }
    }

    public void StopMotion()
    {
        // Freezes the Animator until the next animation helper sets the speed back.
        Animator.speed = 0;
    }
}
