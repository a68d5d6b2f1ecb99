/*
 * Builds and reads an XML tree that groups fish by scene type under a "root" element. The
 * constructor puts each FishWithPath under each SceneDetailType it lists. XMLSceneInfo,
 * XMLFishInfo and XMLPathInfo copy fish and path data into attribute-based nodes. Save writes the
 * tree to a file. Load and LoadFromText read it back with the same reader settings.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[Serializable]
[XmlRootAttribute("root")]
public class SceneContainer
{
	[XmlArrayAttribute("Scenes")]
	[XmlArrayItemAttribute("Scene")]
	public XMLSceneInfo[] sceneList;

	/// <summary>
	/// XmlSerializer needs a parameterless constructor to build instances during Load and
	/// LoadFromText, and the same holds for the other three classes.
	/// </summary>
	public SceneContainer(){}

	/// <summary>
	/// Produces one XMLSceneInfo per enum value, in enum order, even when no fish matches, so a
	/// scene type with no fish still gets an empty Fishes list. A fish listing several scene types
	/// is copied into each of those scenes.
	/// </summary>
	public SceneContainer(FishWithPath[] fishList)
	{
		List<XMLSceneInfo> sceneInfoList = new List<XMLSceneInfo>();
		foreach (int i in Enum.GetValues(typeof(SceneDetailType)))
		{
			List<FishWithPath> fishCollect = new List<FishWithPath>();
			foreach (FishWithPath fp in fishList)
			{
				if (fishAssignedSceneType(fp, (SceneDetailType)i))
					fishCollect.Add(fp);
			}

			XMLSceneInfo sceneInfo = new XMLSceneInfo(i, fishCollect.ToArray());
			sceneInfoList.Add(sceneInfo);
		}
		
		sceneList = sceneInfoList.ToArray();
	}

	/// <summary>
	/// Saves the specified files.
	/// </summary>
	/// <param name="path">Path.</param>
	public void Save(String path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(SceneContainer));
		// FileMode.Create overwrites any existing file at the path.
		using (FileStream stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream, this);
		}
	}

	public static SceneContainer Load(String path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(SceneContainer));
		using (FileStream stream = new FileStream(path, FileMode.Open))
		using (XmlReader reader = XmlReader.Create(stream, createReaderSettings()))
		{
			return serializer.Deserialize(reader) as SceneContainer;
		}
	}

	public static SceneContainer LoadFromText(string text)
	{
        XmlSerializer serializer = new XmlSerializer(typeof(SceneContainer));
        using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(text), createReaderSettings()))
        {
            return serializer.Deserialize(reader) as SceneContainer;
        }
    }

	/// <summary>
	/// With XmlResolver cleared, the reader does not resolve external resources such as DTDs or
	/// entities referenced in the XML. Both Load and LoadFromText use these settings.
	/// </summary>
	private static XmlReaderSettings createReaderSettings()
	{
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		return settings;
	}

	/// <summary>
	/// Scans the fish's scene list and returns true on the first match, or false when the list is
	/// empty or has no match.
	/// </summary>
	private bool fishAssignedSceneType(FishWithPath fwp, SceneDetailType type)
	{
		bool contained = false;
		foreach (var item in fwp.sceneList)
		{
			if (item == type)
			{
				contained = true;
				break;
			}
		}
		
		return contained;
	}
}

[Serializable]
public class XMLSceneInfo
{
	[XmlAttributeAttribute("type")]
	public int type;
	[XmlArrayAttribute("Fishes")]
	[XmlArrayItemAttribute("Fish")]
	public XMLFishInfo[] fishes;

	public XMLSceneInfo(){}

	public XMLSceneInfo(SceneDetailType sceneType, FishWithPath[] fishList)
	{
		type = (int)sceneType;
		fishes = new XMLFishInfo[fishList.Length];
		for (int i = 0; i < fishes.Length; i++)
		{
			fishes[i] = new XMLFishInfo(fishList[i]);
		}
	}

	/// <summary>
	/// Does the same copying as the enum overload, but takes the scene type as the int that the
	/// SceneContainer constructor gets from Enum.GetValues.
	/// </summary>
	public XMLSceneInfo(int sceneType, FishWithPath[] fishList)
	{
		type = (int)sceneType;
		fishes = new XMLFishInfo[fishList.Length];
		for (int i = 0; i < fishes.Length; i++)
		{
			fishes[i] = new XMLFishInfo(fishList[i]);
		}
	}
}

[Serializable]
public class XMLFishInfo
{
	[XmlAttributeAttribute("id")]
	public string id;
	[XmlAttributeAttribute("size")]
	public int size;
	[XmlAttributeAttribute("weight")]
	public int weight;
	[XmlAttributeAttribute("minCount")]
	public int minCount;
	[XmlAttributeAttribute("maxCount")]
	public int maxCount;
	[XmlArrayAttribute("Paths")]
	[XmlArrayItemAttribute("Path")]
	public XMLPathInfo[] paths;

	public XMLFishInfo(){}

	public XMLFishInfo(FishWithPath fwp)
	{
		id = fwp.fishId;
		size = fwp.fishSize;
		weight = fwp.weight;
		minCount = fwp.minCount;
		maxCount = fwp.maxCount;
		// Each path is copied in pathList order, keeping only its id and duration.
		paths = new XMLPathInfo[fwp.pathList.Length];
		for (int i = 0; i < paths.Length; i++)
		{
			paths[i] = new XMLPathInfo(fwp.pathList[i]);
		}
	}
}

[Serializable]
public class XMLPathInfo
{
	[XmlAttributeAttribute("id")]
	public string id;
	[XmlAttributeAttribute("duration")]
	public float duration;

	public XMLPathInfo(){}

	public XMLPathInfo(PathDurationInfo pdi)
	{
		id = pdi.pathId;
		duration = pdi.duration;
	}
}
