// Stand-in for the EZ GUI controls the app uses: they keep their text, frame and list lines
// for the example to print; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text = string.Empty;
}

public class PackedSprite : MonoBehaviour
{
	// The frame shown.
	public int frame = -1;

	public void PlayAnim(int anim, int frame)
	{
		this.frame = frame;
	}

	// The stand-in does not animate: the frame shown stays.
	public void PauseAnim()
	{
	}
}

public class UIListItem
{
	public string Text;
}

public class UIScrollList : MonoBehaviour
{
	readonly List<UIListItem> items_ = new List<UIListItem>();

	public int Count
	{
		get { return items_.Count; }
	}

	// The stand-in does not copy the prefab: each item holds only its text.
	public UIListItem CreateItem(GameObject prefab, string text)
	{
		UIListItem item = new UIListItem();
		item.Text = text;
		items_.Add(item);
		return item;
	}

	public UIListItem GetItem(int index)
	{
		return items_[index];
	}

	public void ClearList(bool destroy)
	{
		items_.Clear();
	}

	// Lays the items out on screen in EZ GUI; the stand-in has no layout.
	public void RepositionItems()
	{
	}
}

public class UIPanel : MonoBehaviour
{
}
