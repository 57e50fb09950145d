/*
 * Loads a TMX map from Unity Resources and turns it into tile layers, event layers and event
 * definitions. create builds an instance, runs loadTMX on the path under quartmap/, then sets
 * Name. loadTMX parses the XML, reads map and tileset sizes, sends each layer through createLayer
 * into either the plain or the event layer list, and reads object groups through createEventData.
 * It then scans every event layer cell and writes a map position into the event whose ID matches
 * the cell. The layer and event lists stay null until loadTMX has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text.RegularExpressions;

public class QuartMapData : BaseData {

	/// <summary>
	/// On event layers, a cell value at or above this offset encodes an event ID: the stored value
	/// minus 256 is compared with each event's ID.
	/// </summary>
	public const int START_EVENT_ID = 256;

	/** マップレイヤーリスト */
	private List<QuartMapLayerData> layerDataList;

	/** イベントマップレイヤーリスト */
	private List<QuartMapLayerData> eventlayerDataList;

	private List<QuartMapEventData> eventDataList;

	private static Regex LAYER_EVENT_REGEX = new Regex("event_[0-9]+");

	/** ゲットセッタ */
	public int ID {get;set;}

	/** ゲットセッタ */
	public string Name {get;set;}

	/** タイル数X */
	public int TileX {get;set;}

	/** タイル数Y */
	public int TileY {get;set;}

	public float TileW {get;set;}
	public float TileH {get;set;}

	/** タイルイメージのサイズ */
	public Vector2 TileImageSize{get;set;}

	/** コンストラクタ */
	public QuartMapData()
	{
		
	}

	/** マップデータのインスタンスを生成する */
	public static QuartMapData create(string mapName)
	{
		QuartMapData quartMapData = new QuartMapData();
		// Resources.Load takes a path relative to a Resources folder without the file extension,
		// so mapName is the asset name inside quartmap.
		quartMapData.loadTMX("quartmap/" + mapName);
		quartMapData.Name = mapName;
		return quartMapData;
	}

	private void loadTMX(string filePath)
	{
		// The lists are rebuilt here, so calling loadTMX again discards any earlier layers and
		// events.
		layerDataList = new List<QuartMapLayerData>();
		eventlayerDataList = new List<QuartMapLayerData>();
		eventDataList = new List<QuartMapEventData>();

		TextAsset ta = Resources.Load(filePath) as TextAsset;
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.LoadXml(ta.text);
		XmlNodeList xmlNodes = xmlDoc.GetElementsByTagName("map");
		foreach( XmlNode map in xmlNodes ){
			getMapParam( map );
			foreach(XmlNode child in map.ChildNodes){
				if(child.Name == "tileset"){
					getTilesetParam( child );
				}
				if(child.Name == "layer"){
					QuartMapLayerData quartMapLayerData = createLayer( child );
					// createLayer labels a layer "event" when its name contains event_ followed by
					// digits; only layers labelled "layer" go into the list that getLayerDataList
					// returns.
					if("layer".Equals(quartMapLayerData.getLayerType())){
						layerDataList.Add( quartMapLayerData );
					}else{
						eventlayerDataList.Add( quartMapLayerData );
					}
				}
				if(child.Name == "objectgroup"){
					createEventData( child );
				}
			}
		}

		// number is the index of the event layer being scanned and becomes the Z of each position
		// found in it, so events on the first event layer get Z 0 and on the second Z 1.
		int number = 0;
		foreach(QuartMapLayerData quartmapEventLayer in eventlayerDataList){
			for( int y = 0; y < TileY; y++){
				for( int x = 0; x < TileX; x++){
					// createLayer stores each cell one below its raw value, so a raw 258 is stored
					// as 257 and gives event ID 1; an empty cell (raw 0, stored -1) or an ordinary
					// tile below the offset goes negative and is skipped.
					int eventId = quartmapEventLayer.getData(x, y) - START_EVENT_ID;
					if(eventId < 0){
						continue;
					}
					// Only the first event with a matching ID is placed, and a cell with no
					// matching event is ignored; if one ID appears in several cells, the last cell
					// scanned wins.
					foreach(QuartMapEventData quartMapEventData in eventDataList){
						if(quartMapEventData.ID != eventId){
							continue;
						}
						quartMapEventData.MapPosition = new Vector3((float)x, y + 2, (float)number);
						Debug.Log("eventData:" + quartMapEventData.EventName + "pos = " + quartMapEventData.MapPosition );
						break;
					}
				}
			}
			number ++;
		}
	}
		
	/** マップ情報を取得する */
	private void getMapParam( XmlNode node )
	{
		XmlAttributeCollection attributes = node.Attributes;
		// A missing attribute makes GetNamedItem return null and the access throws; a non-numeric
		// value makes Parse throw.
		TileX = int.Parse(attributes.GetNamedItem("width").Value);
		TileY = int.Parse(attributes.GetNamedItem("height").Value);
		TileW = float.Parse(attributes.GetNamedItem("tilewidth").Value);
		TileH = float.Parse(attributes.GetNamedItem("tileheight").Value);
	}

	/** タイルセットの情報を取得する */
	private void getTilesetParam( XmlNode node )
	{
		XmlAttributeCollection attributes = node.Attributes;
		// TileImageSize holds the tileset's per-tile size from its tilewidth and tileheight
		// attributes.
		int imageWidth = int.Parse(attributes.GetNamedItem("tilewidth").Value);
		int imageHeight = int.Parse(attributes.GetNamedItem("tileheight").Value);
		TileImageSize = new Vector2(imageWidth, imageHeight);
	}

	private QuartMapLayerData createLayer( XmlNode child )
	{
		QuartMapLayerData QuartMapLayerData = null;
		XmlAttributeCollection attributes = child.Attributes;
		string name = attributes.GetNamedItem("name").Value;
		string type = "layer";
		Match match = null;
		// The pattern is unanchored, so any name containing event_ and a digit, such as event_1 or
		// map_event_2, becomes an event layer.
		match = LAYER_EVENT_REGEX.Match(name);
		if(match.Success){
			type = "event";
		}
		int width = int.Parse(attributes.GetNamedItem("width").Value);
		int height = int.Parse(attributes.GetNamedItem("height").Value);
		int offsetX = 0;
		int offsetY = 0;
		// Offsets are optional attributes and default to 0.
		if(attributes.GetNamedItem("offsetx") != null){
			offsetX = int.Parse(attributes.GetNamedItem("offsetx").Value);
		}
		if(attributes.GetNamedItem("offsety") != null){
			offsetY = int.Parse(attributes.GetNamedItem("offsety").Value);
		}

		QuartMapLayerData = QuartMapLayerData.create(type, width, height, new Vector2(offsetX, offsetY));
		// Assumes the layer's first child is its data element and that element's first child is
		// the CSV text.
		XmlNode dataNode = child.FirstChild;
		XmlNode dataChild = dataNode.FirstChild;
		string datas = dataChild.Value;
		int y = 0;
		// Blank lines, such as the newline that opens the CSV block, are skipped without advancing
		// y.
		foreach(string row in datas.Replace("\r\n","\n").Split('\n')){
			if(row.Length < 1){
				continue;
			}
			int x = 0;
			foreach(string col in row.Split(',')){
				int iData = 0;
				// Non-numeric pieces, such as the empty string after a row's trailing comma, are
				// skipped without advancing x.
				if( !int.TryParse(col, out iData) ){
					continue;
				}
				// Raw 0 becomes -1 and raw 1 becomes 0.
				iData -= 1;
				QuartMapLayerData.setData( x, y, iData );
				x++;
			}
			y++;
		}
		return QuartMapLayerData;
	}

	private void createEventData( XmlNode node )
	{
		foreach(XmlNode child in node.ChildNodes){
			if(child.Name != "object"){
				continue;
			}
			QuartMapEventData quartMapEventData = QuartMapEventData.create();
			XmlAttributeCollection eventAttributes = child.Attributes;
			// The object's name attribute must be an integer; it is the ID that event layer cells
			// refer to.
			quartMapEventData.ID = int.Parse(eventAttributes.GetNamedItem("name").Value);
			quartMapEventData.setEventName(eventAttributes.GetNamedItem("type").Value);
			foreach(XmlNode gchild in child.ChildNodes){
				if(gchild.Name != "properties"){
					continue;
				}
				foreach(XmlNode ggchild in gchild.ChildNodes){
					if(ggchild.Name != "property"){
						continue;
					}
					XmlAttributeCollection props = ggchild.Attributes;
					string key = props.GetNamedItem("name").Value;
					// Keys script_arg_00 to script_arg_04 are appended in the order the properties
					// appear in the XML, not by their number; other keys are ignored.
					if("script_arg_00".Equals(key)){
					   quartMapEventData.args.Add( props.GetNamedItem("value").Value );
					}else if("script_arg_01".Equals(key)){
						quartMapEventData.args.Add( props.GetNamedItem("value").Value );
					}else if("script_arg_02".Equals(key)){
						quartMapEventData.args.Add( props.GetNamedItem("value").Value );
					}else if("script_arg_03".Equals(key)){
						quartMapEventData.args.Add( props.GetNamedItem("value").Value );
					}else if("script_arg_04".Equals(key)){
						quartMapEventData.args.Add( props.GetNamedItem("value").Value );
					}
				}
			}
			eventDataList.Add(quartMapEventData);
		}
	}

	/** マップレイヤー情報を返す */
	public List<QuartMapLayerData> getLayerDataList()
	{
		// Returns the live list, so changes made by callers affect this map.
		return this.layerDataList;
	}

	/** イベント情報を返す */
	public List<QuartMapEventData> getEventDataList()
	{
		return this.eventDataList;
	}

}
