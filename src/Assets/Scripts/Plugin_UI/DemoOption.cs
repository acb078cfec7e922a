/*
 * Draws an IMGUI option menu that shows the public fields of a config object of type T and can
 * reload the scene with the edited values. Init walks T's fields by reflection and turns the
 * supported ones into GUIItemData rows laid out on a VGrid. It switches to a scroll view when the
 * rows run past the screen. OnGUI toggles the menu with the Option button and reads and writes
 * each field through its FieldInfo every frame. Restart stores the config in the static gConfig
 * before reloading, so the next instance's field initializer picks it up.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DemoOption<T> : MonoBehaviour where T : DemoOption<T>.ConfigBase, new(){
	
	protected int	fontSize;

	protected GUIData	optBtn;
	protected GUIData	resetBtn;

	protected bool		show;

	/// <summary>
	/// Reuses the config saved by Restart if there is one, so edits survive the scene reload;
	/// otherwise it starts from T's defaults.
	/// </summary>
	protected T 		c = gConfig != null ? gConfig : new T();

	protected List<GUIItemData>	datas = new List<GUIItemData>();

	protected virtual int widthPreSpace { get { return 9; } }
	protected virtual bool useSlider { get { return true; } }

	private bool useSv;
	private Vector2 svPos;
	private Rect svShow;
	private Rect svCnt;

	private Rect mask;

	protected virtual void Start() {
		Init();
		LogDatas();
	}

	protected virtual void Init() {

		var vg = new VGrid(20, 20, 4, -1);

		fontSize = (int)(vg.h * 0.7f);

		optBtn 		= new GUIData { name = "Option",  rect = vg.GetRect(4, 0, 0)};
		resetBtn 	= new GUIData { name = "Restart", rect = vg.GetRect(4, 1, 0)};

		mask		= new Rect();

		ParseFields(typeof(T).GetFields(), vg, c);

		if(datas.Count == 0)
			return;
		// maxY is the lowest usable y, one grid margin above the screen bottom. The mask box spans
		// from half a gap above the first row to half a gap below maxY.
		var maxY = Screen.height - vg.y;

		mask.y		= datas[0].rect.y - vg.sh *0.5f;
		mask.width 	= Screen.width ;
		mask.height = maxY - mask.y + vg.sh;

		var last = datas[datas.Count -1].rect;
		if(last.y + last.height <= maxY)
			return;
		useSv = true;
		Debug.Log("[useSv]" + (last.y + last.height) + " / " + maxY);
		// Rows are shifted left by the margin and up by two margins because positions inside the
		// scroll view are relative to svShow; with Screen.width 1000, a row at y 125 moves to 25.
		var ofs = vg.y * 2;
		for(int i = 0;i < datas.Count; i++){
			var d	= datas[i];
			d.rect.x -= vg.x;
			d.rect.y -= ofs;
			d.cpmRect.x -= vg.x;
			d.cpmRect.y -= ofs;
		}
		svShow = vg.GetRect(1, 0, 1);
		svShow.height = Screen.height - svShow.y - vg.y;
		svShow.width += vg.x;

		// The content rect runs from 0 to the top of the last row plus one row height: with 10
		// rows and a row pitch of 75 starting at y 50, that is 725 + 50 = 775.
		svCnt = vg.GetRect(1, 0, vg.line -1);
		svCnt.height += svCnt.y;
		svCnt.x = 0;
		svCnt.y = 0;
	}

	private void LogDatas() {
		for(int i = 0; i < datas.Count; i++) {
			var d = datas[i];
			Debug.Log(i + ":" + d.name + "/" + d.typeFullName);
		}
	}

	protected void ParseFields(FieldInfo[] fis, VGrid vg, object obj) {
		Debug.Log("[ParseFields]" + fis.Length);
		for(int i = 0; i < fis.Length; i++) {
			var fi = fis[i];
			// Strings are classes but are treated as plain values. Any other class field is shown
			// only when its type has [Serializable], as a header label followed by its own fields;
			// otherwise it is skipped.
			if(fi.FieldType.IsClass && fi.FieldType.FullName != "System.String") {
				Debug.Log("[IsClass]" + fi.FieldType.FullName);
				var att = fi.FieldType.GetCustomAttribute(typeof(System.SerializableAttribute));
				if(att != null) {
					var d = new GUIItemData {
						typeFullName 	= FullTypeFlags.Label,
						rect 			= vg.GetRect(1, 0, true),
					};
					att           = fi.GetCustomAttribute(typeof(HeaderAttribute));
					d.name        = "  [" + (att == null ? fi.Name : (att as HeaderAttribute).header) + "]";
					datas.Add(d);
					// Nested fields are edited in place on the object read from the parent, so
					// each row's obj is the instance that owns that field.
					ParseFields(fi.FieldType.GetFields(), vg, fi.GetValue(obj));
				}
			} else
				ParseField(fi, vg, obj);
		}
	}

	protected void ParseField(FieldInfo fi, VGrid vg, object obj){
		Debug.Log("[ParseField]" + fi.FieldType.FullName);
		GUIItemData d = null;
		Attribute att;
		switch (fi.FieldType.FullName) {
			case FullTypeFlags.String:
			case FullTypeFlags.Bool:
				d = new GUIItemData();
				break;
			case FullTypeFlags.Int:
			case FullTypeFlags.Float:
				// Numbers need a [Range] attribute because its min and max bound the slider;
				// without one the field is not shown.
				att = fi.GetCustomAttribute(typeof(RangeAttribute));
				if(att == null)
					return;
				d = new GUIItemData{
					max = (att as RangeAttribute).max,
					min = (att as RangeAttribute).min,
				};
				break;
			default:return;
		}

		d.typeFullName 	= fi.FieldType.FullName;
		d.obj 			= obj;
		d.fi 			= fi;
		att				= fi.GetCustomAttribute(typeof(HeaderAttribute));
		d.name			= att == null ? fi.Name : (att as HeaderAttribute).header;
		// The name label takes the left of the two columns on a new row, and the control takes the
		// right column of the same row.
		d.rect			= vg.GetRect(2, 0, true);
		d.cpmRect 		= vg.GetRect(2, 1, false);
		datas.Add(d);
	}

	protected virtual void OnGUI() {

		GUI.skin.button.fontSize = fontSize;
		if(DrawButton(optBtn)) show = !show;

		if(!show) return;

		GUI.skin.label.fontSize = fontSize;

		GUI.Box(mask, "");

		if(useSv)
			svPos = GUI.BeginScrollView(svShow, svPos, svCnt, false, false);

		for(int i = 0; i < datas.Count; i++)
			DrawItem(datas[i]);

		if(useSv) GUI.EndScrollView();

		// Drawn after EndScrollView, so the Restart button stays in screen coordinates beside
		// Option.
		if(DrawButton(resetBtn)) Restart(c);
	}

	protected void DrawItem(GUIItemData data) {
		string s;
		switch(data.typeFullName) {
			case FullTypeFlags.String:
				GUI.skin.textField.fontSize = fontSize;
				data.fi.SetValue(data.obj, GUI.TextField(data.cpmRect, (string)data.fi.GetValue(data.obj)));
				s = data.name;
				break;
			case FullTypeFlags.Bool:
				data.fi.SetValue(data.obj, GUI.Toggle(data.cpmRect, (bool)data.fi.GetValue(data.obj), ""));
				s = data.name;
				break;
			case FullTypeFlags.Int:
				var di = (int)data.fi.GetValue(data.obj);
				// The slider works in floats; the cast truncates, and the field is written back
				// only when the value changes.
				var ri = (int)GUI.HorizontalSlider(data.cpmRect, di, data.min, data.max);
				if(di != ri)
					data.fi.SetValue(data.obj, ri);

				s = data.name + " : " + ri;
				break;
			case FullTypeFlags.Float:
				var df = (float)data.fi.GetValue(data.obj);
				var rf = GUI.HorizontalSlider(data.cpmRect, df, data.min, data.max);

				if(df != rf)
					data.fi.SetValue(data.obj, rf);

				s = data.name + " : " + rf.ToString("f2");
				break;
			case FullTypeFlags.Label:
				s = data.name;
				break;
			case FullTypeFlags.Box:
				DrawBox(data);
				return;
			default:return;
		}

		GUI.Label(data.rect, s);
	}

	protected bool DrawButton(GUIData data) { return GUI.Button(data.rect, data.name); }

	protected void DrawBox(GUIItemData data) {
		GUI.Box(data.rect, data.name);
		GUI.Box(data.cpmRect, data.name);
	}

	protected virtual void Restart(T c) {
		gConfig = c;
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	protected class  FullTypeFlags{
		public const string Int = "System.Int32";
		public const string Float = "System.Single";
		public const string String = "System.String";
		public const string Bool = "System.Boolean";
		public const string Vector3 = "UnityEngine.Vector3";
		public const string Vector2 = "UnityEngine.Vector2";
		public const string Color = "UnityEngine.Color";
		public const string Label = "UnityEngine.GUI.Label";
		public const string Button = "UnityEngine.GUI.Button";
		public const string Box = "UnityEngine.GUI.Box";
	}

	[Serializable]
	protected class VGrid {
		public float[] ws;

		public float x;
		public float y;
		public float h;
		public float sw;
		public float sh;

		public int line;

		public VGrid(int wph, int wps, int column = 3, int totleWidth = -1) {
			if(totleWidth <= 0)
				totleWidth = Screen.width;

			if(column < 2)
				column = 2;

			// With Screen.width 1000 and wph and wps both 20, row height h and gap sw are 50, sh
			// is 25 and the margins x and y are 50. ws[1] is 900, and ws[i] splits that into i
			// columns minus the gaps, so ws[2] is 425 and ws[4] is 187.5.
			h = ((float)totleWidth) / wph;
			sw = ((float)totleWidth) / wps;
			sh = h * 0.5f;
			x = y = h;
			
			ws = new float[column + 1];

			ws[1] = totleWidth - x * 2;
			for(int i = 2; i < ws.Length; i++) {
				ws[i] = (ws[1] - sw * (i - 1)) / i;
			}
		}

		public Rect GetRect(int column, int xOfs, int yOfs) { return new Rect(GetWidth(column, xOfs), GetHeight(yOfs), ws[column], h); }
		public float GetWidth(int column, int xOfs) { return (ws[column] + sw) * xOfs + x; }
		public float GetHeight(int yOfs) { return (h + sh) * yOfs + y; }
		/// <summary>
		/// line starts at 0, the row used by the Option and Restart buttons, so the first newLine
		/// row is 1.
		/// </summary>
		public Rect GetRect(int column, int xOfs, bool newLine) {
			if(newLine)
				line++;
			return GetRect(column, xOfs, line);
		}
	}
	[Serializable]
	public class ConfigBase { }

	protected class GUIData {
		public string name;
		public Rect rect;
	}
	protected class GUIItemData : GUIData {
		public string typeFullName;
		public float max;
		public float min;
		public bool skip;
		public System.Reflection.FieldInfo fi;
		public object obj;
		public Rect cpmRect;
	}

	/// <summary>
	/// Static per closed type DemoOption&lt;T&gt;, so it outlives the component across the scene
	/// reload in Restart.
	/// </summary>
	public static T gConfig;
}
