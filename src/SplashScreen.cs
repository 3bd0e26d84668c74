using UnityEngine;
using System.Collections.Generic;
using System.Xml;

class SplashScreen : MonoBehaviour
{
	private List<PointInterpolate> _splashesInterp = new List<PointInterpolate>();
	private int _idx = 0;

	private GameObject _parentObject;

	private List<WWW> _customSplashList = new List<WWW>();
	private List<XmlAttributeCollection> _customSplashData = new List<XmlAttributeCollection>();
	private int _customSplashLeft = 0;
	private int _customIdx = 0;
	private bool _waitingForStream = false;

	void Start()
	{
		var proc = System.Diagnostics.Process.GetCurrentProcess();
		var processes = System.Diagnostics.Process.GetProcesses();

		_parentObject = new GameObject();
		_parentObject.name = "Splash Scene";

		// The current process matches its own name, so a count above 1 means another instance is
		// running. Processes whose name throws InvalidOperationException are skipped.
		int count = 0;
		for (int i = 0; i < processes.Length; ++i)
		{
			string processName = string.Empty;

			try
			{
				processName = processes[i].ProcessName;
			}
			catch (System.InvalidOperationException)
			{
				continue;
			}

			if (processName == proc.ProcessName)
			{
				count++;
			}
		}

		if (count > 1)
		{
			Application.Quit();
		}

		float res_w = Screen.currentResolution.width;
		float res_h = Screen.currentResolution.height;

		//update resolution to cap out at 800x600 if its less than 1024x768
		if (res_w < 1024 || res_h < 768)
		{
			res_w = 800.0f;
			res_h = 600.0f;
		}
		else if (res_h > res_w)
		{
			// A taller-than-wide screen whose width is 1024 or height is 768 also falls back to
			// 800x600.
			if (res_w == 1024.0f || res_h == 768.0f)
			{
				res_w = 800.0f;
				res_h = 600.0f;
			}
		}
		// The larger side is trimmed to 4:3 against the smaller one; for example 1920x1080 gives
		// 1080/3 = 360 and 1920/4 = 480, so the width becomes 360*4 = 1440.
		if (res_w / 4.0f != res_h / 3.0f)
		{
			if (res_w >= res_h)
			{
				res_w = (res_h / 3.0f) * 4.0f;
			}
			else
			{
				res_h = (res_w / 4.0f) * 3.0f;
			}
		}

		Singleton.GetInstance()._optionsData.SetScreenSize(res_w, res_h);
		Singleton.GetInstance()._optionsData.LoadData();
		Singleton.GetInstance()._ReScaleAllSprites = false;

		var trans = gameObject.AddComponent<Transition>();
		trans.Initialize(true, null);

		//load a list of splash images, interpolators & gameobjects
		var nodeList = XMLParser.ParseXMLByElementName("icons/splash", "splashes", "splash");
		foreach (var node in nodeList)
		{
			var nodeMap = node.Attributes;

			var t = float.Parse(nodeMap.GetNamedItem("time").Value);
			var filename = nodeMap.GetNamedItem("filename").Value;
			var pos_x = float.Parse(nodeMap.GetNamedItem("x").Value);
			var pos_y = float.Parse(nodeMap.GetNamedItem("y").Value);
			var scale_x = float.Parse(nodeMap.GetNamedItem("w").Value);
			var scale_y = float.Parse(nodeMap.GetNamedItem("h").Value);

			var spr = new Sprite();
			spr.InitSprite(filename, "icons/splash/" + filename, _parentObject);
			spr.SetPosition(pos_x, pos_y, scale_x, scale_y);
			spr.SetZPosition(0.0f);

			// Start and end points are equal, so the sprite never moves. Alpha starts at 0, and
			// the fade fields shape its visibility over time t. Only one interpolator has _update
			// true at a time, which makes the splashes run in sequence.
			_splashesInterp.Add(spr.GetGameObject().AddComponent<PointInterpolate>());
			_splashesInterp[_splashesInterp.Count - 1].Initialize(new Vector2(pos_x,pos_y), new Vector2(pos_x,pos_y), t, spr);
			_splashesInterp[_splashesInterp.Count - 1]._update = false;
			_splashesInterp[_splashesInterp.Count - 1].SetCallback(this, "UpdateIndex", null);
			_splashesInterp[_splashesInterp.Count - 1].fadeInAt = 0.0f;
			_splashesInterp[_splashesInterp.Count - 1].fadeInAtTill = 0.2f;
			_splashesInterp[_splashesInterp.Count - 1].fadeOutAt = 0.8f;
			_splashesInterp[_splashesInterp.Count - 1].fadeOutAtTill = 1.0f;
			spr.SetAlpha(0.0f);
		}

		/*
		 * Begin grabbing the custom splashes
		 */
		string str_path = "file://" + Application.dataPath + "/Splash/";
		// Any failure is logged and skipped, such as a missing file or a missing filename
		// attribute. Splashes queued before the failure stay in both lists.
		try
		{
			var doc = new XmlDocument();
			doc.Load(str_path + "splash.xml");

			XmlNodeList nodes = doc.GetElementsByTagName("splash");
			foreach (XmlNode node in nodes)
			{
				var nodeMap = node.Attributes;
				string filename = nodeMap.GetNamedItem("filename").Value;

				// All downloads start here, but UpdateSplashStream takes them strictly in order,
				// so a slow earlier file holds back later ones.
				_customSplashList.Add(new WWW(str_path + filename));
				_customSplashData.Add(nodeMap);
				_customSplashLeft++;
			}
		}
		catch (System.Exception error)
		{
			Debug.LogWarning("Could not find custom splash screen data. " + str_path + " | " + error.Message);
		}

		// Index 0 is read directly, so at least one built-in splash is required.
		_splashesInterp[_idx]._update = true;
	}

	//callback
	public void UpdateIndex()
	{
		_idx++;
		// Each finished splash calls this. If the list is exhausted while custom splashes are
		// still pending, the flag lets the next streamed splash start itself.
		if (_idx == _splashesInterp.Count)
		{
			if (_customSplashLeft == 0)
			{
				var trans = gameObject.AddComponent<Transition>();
				trans.Initialize(false, "IntroCinematics");
			}
			else
			{
				_waitingForStream = true;
			}
			return;
		}
		_splashesInterp[_idx]._update = true;
	}

	//checks the WWW stream for textures, makes a sprite and then adds it to the gameobject list
	private void UpdateSplashStream()
	{
		if (_customSplashLeft <= 0)
		{
			return;
		}

		//check for a race condition...just in case the image isn't found (there shouldnt be)
		if (_customIdx >= _customSplashList.Count)
		{
			return;
		}

		if (_customIdx >= _customSplashData.Count)
		{
			return;
		}

		// A finished stream becomes a sprite set up exactly like the built-in ones.
		if (_customSplashList[_customIdx].isDone)
		{
			var filename = _customSplashData[_customIdx].GetNamedItem("filename").Value;
			var t = float.Parse(_customSplashData[_customIdx].GetNamedItem("time").Value);
			var pos_x = float.Parse(_customSplashData[_customIdx].GetNamedItem("x").Value);
			var pos_y = float.Parse(_customSplashData[_customIdx].GetNamedItem("y").Value);
			var scale_x = float.Parse(_customSplashData[_customIdx].GetNamedItem("w").Value);
			var scale_y = float.Parse(_customSplashData[_customIdx].GetNamedItem("h").Value);

			var spr = new Sprite();
			spr.InitSprite(filename, _customSplashList[_customIdx].texture);
			spr.SetPosition(pos_x, pos_y, scale_x, scale_y);
			spr.SetParentTransform(_parentObject);
			spr.SetZPosition(0.0f);

			_splashesInterp.Add(spr.GetGameObject().AddComponent<PointInterpolate>());
			_splashesInterp[_splashesInterp.Count - 1].Initialize(new Vector2(pos_x,pos_y), new Vector2(pos_x,pos_y), t, spr);
			_splashesInterp[_splashesInterp.Count - 1]._update = false;
			_splashesInterp[_splashesInterp.Count - 1].SetCallback(this, "UpdateIndex", null);
			_splashesInterp[_splashesInterp.Count - 1].fadeInAt = 0.0f;
			_splashesInterp[_splashesInterp.Count - 1].fadeInAtTill = 0.2f;
			_splashesInterp[_splashesInterp.Count - 1].fadeOutAt = 0.8f;
			_splashesInterp[_splashesInterp.Count - 1].fadeOutAtTill = 1.0f;
			spr.SetAlpha(0.0f);

			//make sure it can continue
			if (_waitingForStream)
			{
				_waitingForStream = false;
				_splashesInterp[_splashesInterp.Count - 1]._update = true;
			}

			_customIdx++;
			_customSplashLeft--;
		}
	}

	void Update()
	{
		if (Singleton.GetInstance()._transitioning)
		{
			return;
		}

		// The bound check stops the click from indexing past the list while the code waits for a
		// stream.
		if (Input.GetButtonDown("Fire1") && _idx < _splashesInterp.Count)
		{
			_splashesInterp[_idx].Finish();
		}

		UpdateSplashStream();
	}

	void OnDisable()
	{
		Singleton.GetInstance().SinglesReset();
	}
}
