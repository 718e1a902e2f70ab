/*
 * Builds a level's item objects from the XML file named by nameXML under
 * Application.dataPath/Art/Levels, and is run from the Inspector's Generate context menu. For each
 * item element it reads the image path and rect coordinates. It then clones the tmp template under
 * canvas, anchors it at the top-left and assigns the sprite from Resources/Images/nameXML/. Each
 * new object is appended to items.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.IO;

public class GenerationItems : MonoBehaviour {
	public static GenerationItems Instance;

    public GameObject tmp;
    public GameObject canvas; //base object_panel obj.
	public List<GameObject> items;

	GameLogicFind gamelogicFind;
	Vector3 posPlayer;
	Vector3 posEnemy;
	Vector2 posObj;
	public string nameXML;  //input XML-file name in Inspector
	string savesPath;
	string nameImg;
	string str;


	void Awake(){
		Instance = this;
	}

	void Start () {
        gamelogicFind = GameLogicFind.Instance;
	}

	[ContextMenu ("Generate")]
	public void GenItms(){
		savesPath = Application.dataPath;
		savesPath += "/Art/Levels/";
		savesPath = savesPath + nameXML + ".xml";

		if (File.Exists(savesPath)){
			using (FileStream fs = File.Open(savesPath, FileMode.Open)){
				XmlDocument xml = new XmlDocument();
				// A null XmlResolver stops Load from resolving external entities or DTDs
				// referenced by the file.
				xml.XmlResolver = null;
				xml.Load(fs);
				XmlNodeList itemList = xml.GetElementsByTagName("item");
				foreach (XmlNode item in itemList){
					XmlNodeList itemContent = item.ChildNodes;
					foreach (XmlNode itemConEl in itemContent){
						// nameImg and posObj are fields, so an item without an image or rect
						// element reuses the previous item's values.
						if (itemConEl.Name == "image") {nameImg = itemConEl.Attributes["path"].Value;
						}
						if (itemConEl.Name == "rect") {
							posObj.x = int.Parse (itemConEl.Attributes["x"].Value);
							// XML y grows downward while the top-left anchored UI y grows upward,
							// so it is negated; e.g. y=120 becomes -120.
							posObj.y = -int.Parse (itemConEl.Attributes["y"].Value);
					        }
					}

					GameObject g = Instantiate (tmp, posObj, Quaternion.identity);
					g.transform.SetParent (canvas.transform);
					RectTransform rectItem = g.GetComponent<RectTransform> ();
				    rectItem.localScale = new Vector3 (1, 1, 1);
			        rectItem.anchorMax = new Vector2 (0, 1);
					rectItem.anchorMin = new Vector2 (0, 1);
					rectItem.pivot = new Vector2 (0, 1);
					rectItem.localPosition = posObj;

					nameImg = nameImg.Replace (".png", string.Empty).Replace(".xml",string.Empty);
                    HdoUtils.HdoDebugOut(Resources.Load<Sprite> ("Images/" + nameXML + "/" + nameImg));
                    g.name = nameImg;
					g.GetComponent<Image>().sprite = Resources.Load<Sprite> ("Images/" + nameXML + "/" + nameImg);
					g.GetComponent<Image>().SetNativeSize ();

					items.Add (g);
				}//itemList
			}
		}
	}
}
