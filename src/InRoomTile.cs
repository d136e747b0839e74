/*
 * Switches the tilemap view between outside and inside a room, with inRoomFlag as the map of room
 * cells. InitTile sets the whole view at once for a start position, filling the mask outside rooms
 * and copying object tiles into inRoomObjects. SetIsInRoom runs per position and, only when the
 * in-room state changes, redraws inRoomTile in an outward spiral over several frames. Both keep
 * _isInRoom, which SetIsInRoom compares against.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class InRoomTile : MonoBehaviour
{
    [SerializeField] private Tilemap inRoomFlag; //部屋タイル
    [SerializeField] private Tilemap inRoomTile; //部屋にいるときのタイル
    [SerializeField] private Tilemap inRoomObjects; //部屋にいるときのタイル(OBJ)
    [SerializeField] private Tilemap Background; //Backgroundのタイルマップ
    [SerializeField] private Tilemap NoneObjects; //融合状態でないときのObj
    [SerializeField] private Tilemap Objects; //融合状態のときのObj
    [SerializeField] private Tilemap mask; //マスクのタイルマップ
    [SerializeField] private TileBase maskTileBase; //マスクのタイル
    private bool _isInRoom; //部屋に入ったかのフラグ
    public Tilemap InRoomTilemap => inRoomTile; //部屋にいるときのタイルマップ取得用プロパティ
    public Tilemap InRoomObjects => inRoomObjects; //部屋にいるときのタイルマップ取得用プロパティ

    public bool IsInRoom => _isInRoom; //_isInRoomをpublicにするプロパティ

    /*--------------タイルマップの状態の切り替え--------------*/
    public IEnumerator SetIsInRoom(Vector3Int pos)
    {
        // A tile converts to bool as non-null, so this compares the stored state with whether pos
        // is a room cell.
        if (_isInRoom == inRoomFlag.GetTile(pos)) yield break; //部屋に出入りしない場合処理を抜ける

        _isInRoom = inRoomFlag.GetTile(pos);

        // On entering, mask on and background off happen before the spiral; on leaving they wait
        // until after it, so the outside view returns only once redrawing ends.
        if (_isInRoom)
        {
            mask.gameObject.SetActive(_isInRoom);
            Background.gameObject.SetActive(!_isInRoom);
            NoneObjects.gameObject.SetActive(!_isInRoom);
        }

        Objects.gameObject.SetActive(!_isInRoom);

        var currentPos1 = pos;

        // Square spiral from pos: direction cycles up, right, down, left and segment length is j /
        // 2 + 1, giving 1, 1, 2, 2, 3, 3, visiting pos, pos+up, pos+up+right, pos+right, and so
        // on.
        for (int j = 0; j < 9999; j++)
        {
            Vector3Int addVector = Vector3Int.zero; //足し込むベクトル
            int scope = j % 4;
            switch (scope)
            {
                case 0: addVector = Vector3Int.up; break;
                case 1: addVector = Vector3Int.right; break;
                case 2: addVector = Vector3Int.down; break;
                case 3: addVector = Vector3Int.left; break;
            }

            bool isExists = false; //描画されるタイルが存在するか

            for (int i = 0; i < j / 2 + 1; i++)
            {
                // Outside a room, room cells are copied into inRoomTile; inside, every visited
                // cell is cleared.
                if (inRoomFlag.GetTile(currentPos1) && !_isInRoom)
                {
                    isExists = true;
                    inRoomTile.SetTile(currentPos1, inRoomFlag.GetTile(currentPos1));
                }
                else
                {
                    if (inRoomFlag.GetTile(currentPos1)) isExists = true;

                    inRoomTile.SetTile(currentPos1, null);
                }
                currentPos1 += addVector; //ベクトルの足し込みをして座標の切り替え
            }

            // Only the first 20 segments that touch a room cell wait a frame, so nearby cells
            // animate and the rest are drawn at once.
            if (j < 20 & isExists)
                yield return null; //すぐに内部処理をするときはそのまま

            // Stops after segment 161, whose length is 81, so the spiral covers about 81 by 81
            // cells around pos.
            if(j > 160) break;
        }
        mask.gameObject.SetActive(_isInRoom);
        Background.gameObject.SetActive(!_isInRoom);
        NoneObjects.gameObject.SetActive(!_isInRoom);
    }

    public bool IsInRoomPos(Vector3Int pos) => inRoomFlag.GetTile(pos); //部屋の位置ならtrue

    public void InitTile(Vector3Int pos)
    {
        pos = new Vector3Int(pos.x, pos.y, 0);
        inRoomFlag.GetComponent<TilemapRenderer>().sortingLayerID = 0;
        // Fixed scan over x and y from -10 to 29; cells outside that square are left untouched.
        for (int i = -10; i < 30; i++)
        {
            for (int j = -10; j < 30; j++)
            {
                var vector = new Vector3Int(i, j, 0);
                if (inRoomFlag.GetTile(vector))
                {
                    inRoomObjects.SetTile(vector, Objects.GetTile(vector));
                    mask.SetTile(vector, null);
                }
                else
                {
                    inRoomObjects.SetTile(vector, null);
                    mask.SetTile(vector, maskTileBase);
                }
            }
        }

        _isInRoom = inRoomFlag.GetTile(pos);
        for (int i = -10; i < 30; i++)
        {
            for (int j = -10; j < 30; j++)
            {
                var vector = new Vector3Int(i, j, 0);
                if (inRoomFlag.GetTile(vector) && !_isInRoom)
                {
                    inRoomTile.SetTile(vector, inRoomFlag.GetTile(vector));
                }
                else
                {
                    inRoomTile.SetTile(vector, null);
                }
            }
        }
        Objects.gameObject.SetActive(!_isInRoom);
        mask.gameObject.SetActive(_isInRoom);
        Background.gameObject.SetActive(!_isInRoom);
        NoneObjects.gameObject.SetActive(!_isInRoom);

    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
