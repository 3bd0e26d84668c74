using UnityEngine;
using System.Collections.Generic;
using System.Xml;

class HowToBury : MonoBehaviour, InputHandler
{
    private GameObject _backgroundGroup;

    //View Layers
    private int _layerNumber;
    private int _pageStartLayerNumber;

    //Ui for section selection
    private List<Button> _buttonInUI;
    private List<Sprite2D> _buttonList;
    private GameObject _buttonGroup;
    private Sprite2D _activeSprite;
    private Sprite2D _lockedSprite;
    
    // Page texts and sprites;
    private List<Sprite2D> _pageAssets;
    private List<Text> _pageTexts;
    private Dictionary<string, Text> _activeButtonTextList;

    //Ui data information
    private List<TutorialSection> _tutorialList;
    private Dictionary<string, Button> _sectionButtons;
    private Dictionary<string, Sprite2D> _activeButtons;
    private List<Button> _buttonInPage;

    //Tutorial info states
    private TutorialSection _activeTutorial;
    private TutorialPage _activePage;
    private int _currentPage;
    private Button _rightNavButton;
    private Button _leftNavButton;
    private Sprite2D _rightDisabledButton;
    private Sprite2D _leftDisabledButton;

    InputManager _inputmanager;
    private bool _needLoad = true;
	
    int _loadIdx = 0;

	void Awake()
	{
		Debug.Log(" How To Bury AWAKE()");

		Singleton.GetInstance()._Interior = true;
		_inputmanager = Singleton.GetInstance()._inputManager;

		// Add loading layer
		gameObject.AddComponent<BlankLoadLayer>();


	}

	/// <summary>
	/// Runs the setup step matching _loadIdx. Only steps 2, 4, 6, 8 and 9 do work, and each depends
	/// on the earlier ones: the XML sections from step 4 are needed by the tab buttons in step 6,
	/// and step 8 opens the first section. A value of -1 stops all further steps.
	/// </summary>
	private void LoadByPercent()
	{
		if (_loadIdx == -1)
		{
			return;
		}

		if (_loadIdx == 2) // first load
		{
			// Push the layer
			Singleton.GetInstance()._inputManager.PushLayer(eInputLayers.MAINGAME, this, LayerControl.PROCESS_BELOW_LAYERS);

			//Load data information
			_tutorialList = new List<TutorialSection>();
			_activeButtonTextList = new Dictionary<string, Text>();
		}

		if (_loadIdx == 4)
		{
			List<XmlNode> sectionList = XMLParser.ParseXMLByElementName("Images/HowToBury/ui_path", "path", "section");

			// Bury Story
			foreach (XmlNode section in sectionList)
			{
				// Story page
				List<TutorialPage> pageList = new List<TutorialPage>();
				foreach (XmlNode page in section.ChildNodes)
				{
					// List of buttons
					Dictionary<string, string> buttonList = new Dictionary<string, string>();
					foreach (XmlNode button in page.ChildNodes)
					{
						if (button.Name == "button")
						{
							buttonList.Add(button.Attributes.GetNamedItem("name").Value,
								button.Attributes.GetNamedItem("link").Value);
						}
					}

					// Populate a page with the buttons info
					TutorialPage p = new TutorialPage
					{
						name = page.Attributes.GetNamedItem("name").Value,
						buttonList = buttonList
					};

					pageList.Add(p);
				}

				// Populate a section with the information for the pages
				TutorialSection s = new TutorialSection
				{
					name = section.Attributes.GetNamedItem("name").Value,
					pageList = pageList
				};

				_tutorialList.Add(s);
			}
		}

		if (_loadIdx == 6)
		{
			int tutorialCount = 0;
			// The background group must exist before ProcessText or the hover captions run, since
			// every text created here is parented to it.
			_backgroundGroup = new GameObject();
            _backgroundGroup.name = "HOW_TO_BURY";

			_sectionButtons = new Dictionary<string, Button>();
			_activeButtons = new Dictionary<string, Sprite2D>();

			// Parse the xml info for the how to bury page
			List<XmlNode> xmlNodeList = XMLParser.ParseXMLByElementName("Images/HowToBury/how_to_bury_ui", "Canvas", "Rectangle");
			// Layer numbers start at the UI base and grow by one per sprite or text, so later
			// nodes in the XML draw above earlier ones.
			_layerNumber = ConsVariable.UILayerNumer;
			_buttonInUI = new List<Button>();
			foreach (XmlNode n in xmlNodeList)
			{
				XMLNodeDetails det = XMLParser.GetNodeDetails(n);

				// Process the details based on what they are
				if (ProcessText(det))
				{

				}
				else
				{
					// If it's not a text field it must be either an arrow, button or background. Note these are all images
					// So create an image and process them based on what they are
					Sprite2D spr = new Sprite2D();
					spr.InitSprite(det._name, "Images/HowToBury/" + det._filename);
					spr.SetPosition(det._x, det._y, det._width, det._height, false);
					spr.SetZPosition(_layerNumber);
					_layerNumber++;

					// tutorialCount is shared by ref with the hover-caption and tab-button code;
					// both index _tutorialList with it, so the layout must list hover images and
					// tab buttons in the same order as the sections in ui_path.
					if (ProcessButton(det, spr, ref tutorialCount))
					{ }
				}
			}
		}

		if (_loadIdx == 8)
		{
			// Make a note of the start layer number for the page, so the get reset every time the page changes
			_pageStartLayerNumber = _layerNumber;

			_buttonGroup = null;
			_activeSprite = null;
			_lockedSprite = null;

			// Create the arrays that store the assests that will be loaded for the pages
			_pageAssets = new List<Sprite2D>();
			_pageTexts = new List<Text>();
			_buttonInPage = new List<Button>();

			// Default: Load first Page
			OnSectionButtonClicked(_tutorialList[0].name);
		}

		if (_loadIdx == 9)
		{
			Singleton.GetInstance()._soundManagerGameobject.PlayBGM("audio/music/mainmenu", true);
		}
	}

    /// <summary>
    /// Returns true for any image whose name contains "button" or "arrow". Button images arrive as
    /// consecutive groups of three states; a "locked" or "hoveron" image is kept aside and does not
    /// count toward the three.
    /// </summary>
    private bool ProcessButton(XMLNodeDetails det, Sprite2D spr, ref int tutorialCount)
    {
        // If the image is not a button and is not a particular kind of button return;
        if (!det._name.Contains("button") && !det._name.Contains("arrow"))
        {
            return false;
        }

        // If the sprite is a locked sprite. Store it as the locked sprite and set it not visible
        if (det._name.Contains("locked"))
        {
            _lockedSprite = spr;
            spr.SetVisible(false);
            return true;
        }

        // If the details are the hovered state of the button then create a text with specific stings properties
        // for the current tutorial, set the button Active Sprite and set it to not visible
        if (det._name.Contains("hoveron"))
        {
            // Uses tutorialCount before the matching tab button increments it, so a hover image
            // must come before its tab's three state images.
            string text = Singleton.GetInstance()._stringManager.GetStringFromTable("btn_" + _tutorialList[tutorialCount].name);
            Text t = new Text();
            t.TextWithOutline(text, _backgroundGroup, "FontChizz22", TextWrapMode.NONE, 100, 1);
            t.SetColor(ConsVariable.orange, ConsVariable.whiteoutline);

            // At a horizontal scale below 1 the caption is moved up by 5 units, the same shift
            // applied to tab-button text.
            if (Singleton.GetInstance()._ScaleX >= 1)
            {
                t.SetPosition(det._x + (det._width / 2), ConsVariable.SCREEN_HEIGHT - (det._y + (det._height / 2)), _layerNumber + 0.5f);
            }
            else
            {
                t.SetPosition(det._x + (det._width / 2), ConsVariable.SCREEN_HEIGHT - (det._y + (det._height / 2) - 5), _layerNumber + 0.5f);

            }
            t._width = det._width;
            t._height = det._height;
            t.SetVisible(false);
            // Adding the same section name twice throws, so section names must be unique.
            _activeButtonTextList.Add(_tutorialList[tutorialCount].name, t);

            _activeSprite = spr;
            spr.SetVisible(false);
            return true;
        }

        // Store images in a list until we have the details of all three buttonstates.
        if (_buttonList == null)
        {
            _buttonList = new List<Sprite2D>();
            _buttonGroup = new GameObject();
            _buttonGroup.name = "button " + det._name;        
        }

        // If the button list isn't full store details in the button List
        if (_buttonList.Count < 3)
        {
            spr.AddBoundingBoxBasedTexture();

            _buttonList.Add(spr);
            spr.GetGameObject().transform.parent = _buttonGroup.transform;

            // When the list has all three versions of the button, create a display button
            // and setup the proper actions for the button, then add it to the UI buttons
            if (_buttonList.Count == 3)
            {
                // Built only once the third state image arrives; the list and the held locked
                // sprite are then released so the next button starts fresh.
                Button btn = new Button(_buttonList, 50);
                btn.SetState(eButtonState.NORMAL);

                GetBtnFunctionAndCaption(ref btn, ref tutorialCount, det._name);
              
                _buttonInUI.Add(btn);
                _buttonList = null;
                _lockedSprite = null;
            }
        }
        return true;
    }

    private void GetBtnFunctionAndCaption(ref Button btn, ref int tutorialCount, string name)
    {
        // Create the proper action for the left arrow button and the right arrow button and set the proper name for the Tutorial buttons
        if (name.Contains("tutorial_button"))
        {
            // Tab images beyond the number of sections become hidden buttons and show the held
            // locked sprite instead; that sprite must have been read earlier, or this throws.
            if (tutorialCount <= _tutorialList.Count - 1)
            {
                btn.SetActionUponClick("OnSectionButtonClicked", this, _tutorialList[tutorialCount].name);
                btn._textMaxWidth = btn._textMaxWidth + 50;
                btn.SetText("btn_" + _tutorialList[tutorialCount].name, _buttonGroup, "FontChizz22");

                if (Singleton.GetInstance()._ScaleX < 1)
                {
                    Vector2 pos = btn._buttonText.GetPosition();
                    btn._buttonText.SetPosition(pos.x, pos.y += 5);
                }

                _sectionButtons.Add(_tutorialList[tutorialCount].name, btn);
                _activeButtons.Add(_tutorialList[tutorialCount].name, _activeSprite);
                tutorialCount++;
            }
            else
            {
                btn.SetVisible(false);
                _lockedSprite.SetVisible(true);
            }
            return;
        }
        else if (name.Contains("arrowleft"))
        {
            btn.SetActionUponClick("PreviousPage", this);
            _leftNavButton = btn;
            // The locked sprite read before an arrow serves as its disabled look; LoadNavArrows
            // needs both arrows and both disabled sprites to be set.
            _leftDisabledButton = _lockedSprite;
        }
        else if (name.Contains("arrowright"))
        {
            btn.SetActionUponClick("NextPage", this);
            _rightNavButton = btn;
            _rightDisabledButton = _lockedSprite;
        }
        else if (name.Contains("play"))
        {
            btn.SetVisible(false);
            return;
        }
        else if (name.Contains("back"))
        {
            btn.SetActionUponClick("BackbuttonPressed", this);
            btn.SetText("BACK", _buttonGroup, "FontChizz38");
            btn.SetSound("cancelbutton");
            return;
        }

        // Reached by any unmatched name as well as by the arrows, so the arrows start hidden until
        // LoadNavArrows shows them.
        btn.SetVisible(false);
        if (_lockedSprite != null)
        {
            _lockedSprite.SetVisible(true);
        }
    }

    private void ProcessPageLink(XMLNodeDetails det, Sprite2D spr)
    {
        // If the image isn't a link. Return
        if (!det._name.Contains("btn"))
        {
            return;
        }
        
        //Just like with Normal button, We load all three states of the link in a List
        if (_buttonList == null)
        {
            _buttonList = new List<Sprite2D>();
            _buttonGroup = new GameObject();
            _buttonGroup.name = "btn " + det._name;
        }

        // Iterate until the list has all three sprites and create a button.
        if (_buttonList.Count < 3)
        {
            spr.AddBoundingBoxBasedTexture();

            _buttonList.Add(spr);
            spr.GetGameObject().transform.parent = _buttonGroup.transform;
            if (_buttonList.Count == 3)
            {
                Button btn = new Button(_buttonList, 50);
                // The click key is the file name with "_clicked" removed, which must match a
                // button "name" attribute of the current page in ui_path.
                btn.SetActionUponClick("PageButtonClicked", this, det._filename.Replace("_clicked", string.Empty));
                btn.SetState(eButtonState.NORMAL);

                _buttonInPage.Add(btn);
                _buttonList = null;
                _lockedSprite = null;
            }
        }

    }

    private bool ProcessText(XMLNodeDetails det, string header = "")
    {
        // Returns if the node is not a text field
        if (!det._name.Contains("textfield"))
        {
            return false;
        }

        // Get the proper text from the stringTable and create a Text
        string text = Singleton.GetInstance()._stringManager.GetStringFromTable(header + det._filename);
        string font = "FontChizz38";
        Color textColor = ConsVariable.darkyellow;
        Text t = new Text();


        // Set the proper font size and create a text with outline if it's in the page
        if (header != string.Empty)
        {
            if (det._name.Contains("title"))
            {
                font = "FontChizz34";
                t.NormalText(text, _backgroundGroup, font, TextWrapMode.NEWLINE, det._width);
                t.SetColor(textColor);
            }
            else
            {
                // Body text on a page named "menu" gets an outlined, resizing style; other pages
                // get plain wrapped text.
                if (_activePage.name == "menu")
                {
                    font = "FontChizz18";
                    t.TextWithOutline(text, _backgroundGroup, font, TextWrapMode.RESIZE, det._width, 1);
                    t.SetColor(ConsVariable.timergreen, ConsVariable.darkbrown);
                }
                else
                {
                    font = "FontChizz18";
                    textColor = ConsVariable.lightyellow;
                    t.NormalText(text, _backgroundGroup, font, TextWrapMode.NEWLINE, det._width);
                    t.SetColor(textColor);
                }
            }
        }
        else
        {
            t.TextWithOutline(text, _backgroundGroup, font, TextWrapMode.NEWLINE, det._width, 1);
            t.SetColor(textColor, ConsVariable.darkbrown);
        }
        

        // Create a string for the positioning and set the position all texts.
        t.SetTextWithResize(text);
        // Screen y is flipped with SCREEN_HEIGHT and the text is centred on the rectangle, one
        // layer above the current image. For example, y 100 with height 40 on a 768-high screen
        // gives 768 - 120 = 648.
        t.SetPosition(det._x + (det._width / 2), ConsVariable.SCREEN_HEIGHT - (det._y + (det._height / 2)), _layerNumber + 1);

        t._width = det._width;
        t._height = det._height;
        _layerNumber++;

        // Add the text to the pages
        if (header != string.Empty)
        {
            _pageTexts.Add(t);
        }
        return true;
    }

    public void OnSectionButtonClicked(string name)
    {
        Debug.Log(name);
        // Relies on _activeTutorial being a value whose name is null until the first selection;
        // after that the previous tab is restored before the new one is highlighted.
        if (_activeTutorial.name != null)
        {
            _sectionButtons[_activeTutorial.name].SetVisible(true);
            _activeButtons[_activeTutorial.name].SetVisible(false);
            _activeButtonTextList[_activeTutorial.name].SetVisible(false);
        }

        // Throws if the name has no tab button, hover sprite or caption, meaning each section
        // needs all three in the layout.
        _sectionButtons[name].SetVisible(false);
        _activeButtons[name].SetVisible(true);
        _activeButtonTextList[name].SetVisible(true);        

        foreach (TutorialSection t in _tutorialList)
        {
            if (t.name == name)
            {
                _activeTutorial = t;
                LoadSection();
                break;
            }
        }
    }

    public void NextPage()
    {
        // Index bounds keep _currentPage within the page list; the arrows are also hidden at
        // either end by LoadNavArrows.
        if (_activeTutorial.pageList == null || _currentPage >= _activeTutorial.pageList.Count - 1)
        {
            return;
        }

        _currentPage = _currentPage + 1;
        _activePage = _activeTutorial.pageList[_currentPage];
        LoadPage();
    }

    public void PreviousPage()
    { 
        if (_currentPage <= 0)
        {
            return;
        }

        _currentPage = _currentPage - 1;
        _activePage = _activeTutorial.pageList[_currentPage];
        LoadPage();
    }

    public void BackbuttonPressed()
    {
        Transition t = gameObject.AddComponent<Transition>();
        t.Initialize(false, "mainmenu");
    }

    public void PageButtonClicked(string buttonFileName)
    {
        if (!_activePage.buttonList.ContainsKey(buttonFileName))
        {
            return;
        }

        string nextPage = _activePage.buttonList[buttonFileName];


        // Set the proper index for the next page and load it again
        for (int i = 0; i <= _activeTutorial.pageList.Count - 1; i++)
        {
            TutorialPage p = _activeTutorial.pageList[i];
            if (p.name == nextPage)
            {
                _activePage = p;
                _currentPage = i;

                LoadPage();
                break;
            }
        }

    }

    /// <summary>
    /// Destroys only page-level sprites, texts and link buttons; screen buttons in _buttonInUI
    /// stay.
    /// </summary>
    private void ClearPage()
    {
        // When clearing the page clear all the pages data and destroy all their associated assets
        foreach (Sprite2D s in _pageAssets)
        {
            // Only a link's sprites have a parent: the group that ProcessPageLink made for it.
            if (s.GetGameObject().transform.parent != null)
            {
                Object.Destroy(s.GetGameObject().transform.parent.gameObject);
            }
            s.DestroySprite();
        }
        _pageAssets.Clear();

        foreach (Text t in _pageTexts)
        {
            t.DestroyText();
        }
        _pageTexts.Clear();

        foreach (Button btn in _buttonInPage)
        {
            btn.DestroySprites();
        }
        _buttonInPage.Clear();
    }

    private void LoadSection()
    {
        _activePage = _activeTutorial.pageList[0];
        _currentPage = 0;
        LoadPage();
    }

    private void LoadPage()
    {
        // Loads the section and page based on the active tutorial
        ClearPage();
        List<XmlNode> xmlNodeList = XMLParser.ParseXMLByElementName("Images/HowToBury/" + _activeTutorial.name + "/" + _activePage.name,
            "Canvas", "Rectangle");

        // Page layers restart at the saved base so each page stacks above the screen UI in the
        // same range.
        _layerNumber = _pageStartLayerNumber;
        foreach (XmlNode n in xmlNodeList)
        {
            XMLNodeDetails det = XMLParser.GetNodeDetails(n);

            if (ProcessText(det, _activeTutorial.name + "_"))
            {

            }
            else
            {
                Sprite2D spr = new Sprite2D();
                spr.InitSprite(det._name, "Images/HowToBury/" + _activeTutorial.name + "/" + det._filename);
                spr.SetPosition(det._x, det._y, det._width, det._height, false);
                spr.SetZPosition(_layerNumber);

                _pageAssets.Add(spr);
                _layerNumber++;

                // Depending on WhaT the sprite is. Process the details
                ProcessPageLink(det, spr);
            }
        }

        LoadNavArrows();
    }

    private void LoadNavArrows()
    {
        // Depending on where the tutorial is load the arrows with the text "disabled"
        if (_activeTutorial.pageList.Count == 1)
        {
            _leftNavButton.SetVisible(false);
            _leftDisabledButton.SetVisible(false);
            _rightNavButton.SetVisible(false);
            _rightDisabledButton.SetVisible(false);
        }
        else
        {
            bool condition = _currentPage <= 0;
            _leftNavButton.SetVisible(!condition);
            _leftDisabledButton.SetVisible(condition);

            condition = _currentPage >= _activeTutorial.pageList.Count - 1;
            _rightNavButton.SetVisible(!condition);
            _rightDisabledButton.SetVisible(condition);
        }
    }
    #region InPutHandler inherited methods, NEEDS TO BE THERE FOR INPUT HANDLING
    /// <summary>
    /// Screen buttons are checked before page links, and the first button that handles the event
    /// stops the search.
    /// </summary>
    public bool MouseDown(float x, float y)
    {
        foreach (Button b in _buttonInUI)
        {
            if (b.MouseDown(x, y))
            {
                return true;
            }
        }
        
        foreach (Button b in _buttonInPage)
        {
            if (b.MouseDown(x, y))
            {
                return true;
            }
        }

        return false;
    }

    public void MouseMove(float x, float y)
    {
        foreach (Button b in _buttonInUI)
        {
            b.MouseMove(x, y);
        }
        
        foreach (Button b in _buttonInPage)
        {
            b.MouseMove(x, y);
        }
    }

    public bool MouseUp(float x, float y)
    {
        foreach (Button b in _buttonInUI)
        {
            if (b.MouseUp(x, y))
            {
                return true;
            }
        }
        
        foreach (Button b in _buttonInPage)
        {
            if (b.MouseUp(x, y))
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Drives the staged setup. While the loading input layer exists, each frame runs one step of
    /// LoadByPercent and then advances the step counter, so setup is spread over frames; input is
    /// only polled once loading is gone and no transition is running.
    /// </summary>
    void Update()
    {
		if (_inputmanager.LayerExist(eInputLayers.LOADING))
		{
			LoadByPercent();
			// The counter keeps climbing after step 9 for as long as loading lasts; -1 is left
			// unchanged so a stopped loader stays stopped.
			_loadIdx = (_loadIdx != -1) ? _loadIdx + 1 : _loadIdx;
			return;
		}

        if (Singleton.GetInstance()._transitioning)
            return;
        Singleton.GetInstance()._inputManager.MouseMove();
        Singleton.GetInstance()._inputManager.MouseDown();
        Singleton.GetInstance()._inputManager.MouseUp();
    }
}
