/*
 * Ties a WordContent, set by Init, to a Cell, a RectTransform, an Animator and an isFixed flag.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Block : MonoBehaviour
{

	public WordContent wordContent;
	[HideInInspector]
	public Cell cell;
	public RectTransform blockRect;
	public Animator ani;
	[HideInInspector]
	public bool isFixed;

	//初始化Block,将当前的wordContent传入
	public void Init(WordContent wordContent)
	{
		this.wordContent = wordContent;
	}
}
