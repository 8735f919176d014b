/*
 * Shows short-lived text labels at world positions, fading out over each label's duration. Show
 * converts the position to GUI screen space once, queues the label and enables the component.
 * Update counts the timers down and disables the component when the list empties, which also stops
 * OnGUI from running.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextDraw : MonoBehaviour {

	List<TextInfo> m_List = new List<TextInfo>();

	struct TextInfo{
		public string text;
		public float timer;
		public float duration;
		public Vector3 pos;
		public float r;
		public float g;
		public float b;
	}

	public void Show(string str, float time, Vector3 pos, float r, float g, float b){
		TextInfo info = new TextInfo();
		info.text = str;
		info.timer = info.duration = time;
		info.pos = Camera.main.WorldToScreenPoint(pos);
		info.pos.y = Screen.height-info.pos.y;
		info.r = r;
		info.g = g;
		info.b = b;
		m_List.Add(info);
		enabled = true;
	}

	void Update () {
		// Walks backward so RemoveAt skips nothing. TextInfo is a struct, so each updated copy is
		// written back into the list.
		for(int i=m_List.Count-1;i>=0;i--){
			float timer = m_List[i].timer - Time.deltaTime;
			if(timer < 0){
				m_List.RemoveAt(i);
			} else {
				TextInfo info = m_List[i];
				info.timer = timer;
				m_List[i] = info;
			}
		}
		if(m_List.Count == 0){
			enabled = false;
		}
	}

	void OnGUI () {
		foreach(TextInfo info in m_List){
			// Alpha is the fraction of time left: 0.5 s left of 2 s gives 0.25.
			float a = info.timer/info.duration;
			GUI.skin.label.normal.textColor = new Color(info.r, info.g, info.b, a);
			GUI.skin.label.fontSize = 16;
			GUI.Label(new Rect(info.pos.x, info.pos.y, 100, 100), info.text);
		}
	}
}
