/*
 * Plays a screen transition by growing two bars, top and bottom, toward height 200 in steps of 9
 * per frame, then shrinking them back. ChangeMapCo closes the bars, shows the main and sub text
 * and an optional music effect, holds, and then starts OpenCo by itself. ChangeMapCloseCo closes
 * the bars and snaps them back to zero with no open animation. Player input is turned off during
 * the hold and turned back on only at the end of OpenCo.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MapChange : MonoBehaviour
{
	/// <summary>
	/// Reads and writes only the y of the top bar's sizeDelta and keeps its width.
	/// </summary>
	private float topHeight
	{
		get
		{
			return this.top.sizeDelta.y;
		}
		set
		{
			this.top.sizeDelta = new Vector2(this.top.sizeDelta.x, value);
		}
	}

	private float bottomHeight
	{
		get
		{
			return this.bottom.sizeDelta.y;
		}
		set
		{
			this.bottom.sizeDelta = new Vector2(this.bottom.sizeDelta.x, value);
		}
	}

	public void SetSaveText()
	{
		this.saveText.text = Localize.Get("MAINMENU_SAVE6", Local.OTHER);
	}

	public IEnumerator ChangeMapCo(string main = "", string sub = "", float wait = 0f, AudioClip me = null)
	{
		AudioManager.PlaySE(this.closeSE);
		this.mainText.text = main;
		this.subText.text = sub;
		// Heights step through 0, 9, ..., 198, so the close takes 23 frames and the bars stop at
		// 198.
		for (int i = 0; i < 200; i += 9)
		{
			this.topHeight = (float)i;
			this.bottomHeight = (float)i;
			yield return null;
		}
		if (me != null)
		{
			AudioManager.PlayME(me);
		}
		// A wait of zero means a fixed 0.6 s hold with input off. Any other value is a timeout in
		// seconds that the decide input can cut short, and cutting it short also destroys the BGM.
		if (wait == 0f)
		{
			PlayerInputManager.IsInputEnable = false;
			yield return new WaitForSeconds(0.6f);
		}
		else
		{
			float time = 0f;
			for (;;)
			{
				time += Time.deltaTime;
				yield return null;
				// The time check comes after the yield, so at least one frame passes even for a
				// very small wait.
				if (time > wait)
				{
					break;
				}
				if (PlayerInputManager.DecideTriggered)
				{
					AudioManager.DestroyBgm();
					break;
				}
			}
		}
		PlayerInputManager.IsInputEnable = false;
		// OpenCo is started and not yielded, so a caller that yields ChangeMapCo resumes while the
		// bars are still opening.
		base.StartCoroutine(this.OpenCo());
		yield break;
	}

	public IEnumerator ChangeMapCloseCo()
	{
		AudioManager.PlaySE(this.closeSE);
		this.mainText.text = "";
		this.subText.text = "";
		for (int i = 0; i < 200; i += 9)
		{
			this.topHeight = (float)i;
			this.bottomHeight = (float)i;
			yield return null;
		}
		// After the hold the bars snap to zero with no open sound, and input is not changed here.
		yield return new WaitForSeconds(0.6f);
		this.topHeight = 0f;
		this.bottomHeight = 0f;
		yield break;
	}

	public IEnumerator OpenCo()
	{
		AudioManager.PlaySE(this.openSE);
		// Counts down 200, 191, ..., 2.
		for (int i = 200; i >= 0; i -= 9)
		{
			this.topHeight = (float)i;
			this.bottomHeight = (float)i;
			yield return null;
		}
		yield return new WaitForSeconds(0.2f);
		this.saveText.text = "";
		// This is the only place input is turned back on, so input stays off after ChangeMapCo
		// until this coroutine ends.
		PlayerInputManager.IsInputEnable = true;
		yield break;
	}

	private void Start()
	{
		// The bars start open. The main text defaults to fontDefault at size 18, and JP, ZH_CN,
		// ZH_TW and KO switch it to their own font at size 24.
		this.topHeight = 0f;
		this.bottomHeight = 0f;
		this.mainText.font = this.fontDefault;
		this.mainText.fontSize = 18f;
		switch (Localize.Local)
		{
		case Local.JP:
			this.mainText.font = this.fontJapanese;
			this.mainText.fontSize = 24f;
			break;
		case Local.ZH_CN:
			this.mainText.font = this.fontSimplifiedChinese;
			this.mainText.fontSize = 24f;
			break;
		case Local.ZH_TW:
			this.mainText.font = this.fontTraditionalChinese;
			this.mainText.fontSize = 24f;
			break;
		case Local.KO:
			this.mainText.font = this.fontKorean;
			this.mainText.fontSize = 24f;
			break;
		}
	}

	private void Update()
	{
	}

	[SerializeField]
	private RPGSceneManager RPGSceneManager;

	[SerializeField]
	private TextMeshProUGUI mainText;

	[SerializeField]
	private TextMeshProUGUI subText;

	[SerializeField]
	private TextMeshProUGUI saveText;

	[SerializeField]
	private RectTransform top;

	[SerializeField]
	private RectTransform bottom;

	[SerializeField]
	private AudioClip closeSE;

	[SerializeField]
	private AudioClip openSE;

	[SerializeField]
	private TMP_FontAsset fontDefault;

	[SerializeField]
	private TMP_FontAsset fontJapanese;

	[SerializeField]
	private TMP_FontAsset fontTraditionalChinese;

	[SerializeField]
	private TMP_FontAsset fontSimplifiedChinese;

	[SerializeField]
	private TMP_FontAsset fontKorean;
}
