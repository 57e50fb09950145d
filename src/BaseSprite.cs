/*
 * Draws sprites that have a parent–child tree of their own. Each BaseSprite holds local position,
 * scale, rotation, colour, visibility and active state, plus offset values it inherits from its
 * parent. Parent links live in m_parent and m_childList; the GameObject's transform parent is not
 * touched. Each frame a root (a node with no m_parent) pushes offsets down its whole tree in
 * childOffsetUpdate. Every node's draw then writes its offset plus local values into its
 * GameObject transform and renderer colours. BaseLayer is a node that only adds a use flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Xml.Serialization;
using TMPro;

public class BaseSprite : MonoBehaviour
{
	// ローカル値
	public Vector3 m_localPosition = new Vector3(0, 0, 0); // 親から見た座標
	/// <summary>
	/// The local position after rotation by the parent's total rotation. setOffset sets it, and on
	/// a root it equals m_localPosition. draw adds it to m_offsetPosition.
	/// </summary>
	public Vector3 m_localPositionFix = new Vector3(0, 0, 0);
	public Vector3 m_localScale = new Vector3(1, 1, 1); // 親から見たスケーリング
	/// <summary>
	/// draw multiplies this factor into the GameObject scale, on top of the local or inherited
	/// scale.
	/// </summary>
	public float m_localTextScale = 1.0f;
	public Vector3 m_localRotation = new Vector3(0, 0, 0); // 親から見た角度
	public Color m_localColor = new Color(1, 1, 1, 1); // 色
	public bool m_localVisible = true; // 表示状態
	public bool m_localActive = true; // 有効状態
	public string m_debugParentName = string.Empty;

	// 平行移動オフセット値
	protected Vector3 m_offsetPosition = new Vector3(0, 0, 0); // 親から見た座標
	// スケーリングオフセット値
	protected Vector3 m_offsetScale = new Vector3(1, 1, 1); // 親から見たスケーリング
	// 角度オフセット値
	protected Vector3 m_offsetRotation = new Vector3(0, 0, 0); // 親から見た角度
	// 色オフセット値
	protected Color m_offsetColor = Color.clear; // 色
	// 表示状態オフセット値
	protected bool m_offsetVisible = true;
	// 有効状態オフセット値
	protected bool m_offsetActive = true;

	/// <summary>
	/// Holds direct children only; getChildAll reaches deeper descendants.
	/// </summary>
	protected List<BaseSprite> m_childList = new List<BaseSprite>();
	protected SpriteRenderer m_spriteRenderer; // SpriteRenderer
	protected Sprite[] m_sprites; // スプライトデータ配列
	/// <summary>
	/// Index into m_sprites. draw keeps the previous sprite and returns early when the index is out
	/// of range.
	/// </summary>
	protected int m_spritePattern = 0; // スプライトパターン（描画対象は何番目か）
	protected TextMesh m_textMesh;
	protected TextMeshPro m_textMeshPro;
	protected Type m_type;

	protected int m_spriteType = 0;

	public BaseSprite m_parent;
	public bool m_localFlipX = false;
	public bool m_localFlipY = false;
    public bool m_isParentCopyPosition = true;
	/// <summary>
	/// When true, draw multiplies the inherited scale in; otherwise it uses the local scale alone.
	/// </summary>
	public bool m_isParentCopyScale = false;
    public bool m_isParentCopyRotation = false;
	/// <summary>
	/// When true, draw colours this node with m_offsetColor, taken from the parent, instead of
	/// m_localColor.
	/// </summary>
	public bool m_isParentCopyColor = false;

	/// <summary>
	/// Set when a draw runs to its end; until then baseStart parks the object far from the origin.
	/// </summary>
	protected bool m_isInitEnd = false;

	private void Start()
	{
		baseStart ();
	}

	private void Update()
	{
		baseUpdate ();
	}

	protected void baseStart()
	{
		if(m_isInitEnd == false) {
			// A sprite not yet drawn is moved far off, so it does not show at its default position
			// before its first draw.
			gameObject.transform.position = new Vector3 (-10000, -10000, 0);
		}
	}

	/// <summary>
	/// Redraws a whole tree now instead of waiting for each node's Update. The root recomputes
	/// every offset and draws, then this node and every descendant draw with the fresh offsets.
	/// </summary>
	public void updateAllForced()
	{
		BaseSprite parent = getFirstParent ();
		parent.baseUpdate ();

		// When this node is the root, parent.baseUpdate has already drawn it.
		if (parent != this) {
			baseUpdate ();
		}

		foreach (BaseSprite obj in parent.getChildAll ()) {
			if (obj == null || obj.gameObject == null) {
				continue;
			}

			obj.draw ();
		}
	}

	protected void baseUpdate()
	{
		// Only a root pushes offsets. Other nodes just draw with whatever offsets were last
		// written into them.
		if (m_parent == null) {
			childOffsetUpdate ();
		}
		draw ();
	}

	protected void childOffsetUpdate()
	{
		if (m_parent == null) {
			// A root has no parent rotation, so its fixed position is its raw local position.
			m_localPositionFix = m_localPosition;
		}

		foreach (BaseSprite obj in m_childList) {
			obj.setOffset (this);
			// Recursion happens after setOffset, so each grandchild reads this child's freshly set
			// offsets.
			if (obj.getChildList ().Count > 0) {
				obj.childOffsetUpdate ();
			}
		}
	}

	/// <summary>
	/// Derives this child's inherited values from its parent. Example: parent local (100,0) with z
	/// rotation 90 and no offsets; child local (10,0) becomes fix (0,10) with offset (100,0), so
	/// draw places it at (100,10).
	/// </summary>
	protected void setOffset(BaseSprite parent)
	{
		// 平行移動のオフセット値を生成
		Quaternion rotation = Quaternion.identity;
		rotation.eulerAngles = parent.m_localRotation + parent.m_offsetRotation;
		Matrix4x4 mat = Matrix4x4.TRS (Vector3.zero, rotation, new Vector3 (1, 1, 1));
		// The three-argument Vector4 has w = 0, so only the rotation part of the matrix acts on
		// it.
		Vector4 pos = new Vector4 (m_localPosition.x, m_localPosition.y, m_localPosition.z);
		Vector4 multPos = mat * pos;

		m_localPositionFix = new Vector3 (multPos.x, multPos.y, multPos.z);

		m_offsetPosition = parent.m_offsetPosition + parent.m_localPositionFix;
		// Scale multiplies per axis down the chain: a parent scale of 2 under a root scale of 3
		// gives a child offset scale of 6. Positions are not multiplied by it.
		m_offsetScale = new Vector3(parent.m_offsetScale.x * parent.m_localScale.x, parent.m_offsetScale.y * parent.m_localScale.y, parent.m_offsetScale.z * parent.m_localScale.z);
        m_offsetRotation = parent.m_offsetRotation + parent.m_localRotation;

		// The child gets the parent's own colour. If the parent itself copies colour, the colour
		// from higher up passes through instead.
		m_offsetColor = (parent.isParentCopyColor () == false) ? parent.getColor () : parent.m_offsetColor;
		// Hiding or deactivating any ancestor hides or deactivates the whole subtree below it.
		m_offsetVisible = (parent.m_offsetVisible == true && parent.m_localVisible == true) ? true : false;
		m_offsetActive = (parent.m_offsetActive == true && parent.m_localActive == true) ? true : false;
	}

	protected void draw()
	{
		// World position is the inherited offset plus the rotated local position.
		gameObject.transform.position = m_offsetPosition + m_localPositionFix;
			if(m_isParentCopyScale == true) {
				gameObject.transform.localScale = new Vector3 (m_offsetScale.x * m_localScale.x, m_offsetScale.y * m_localScale.y, m_offsetScale.z * m_localScale.z) * m_localTextScale;
			} else {
				gameObject.transform.localScale = (m_localScale * m_localTextScale);
			}
			gameObject.transform.localEulerAngles = m_offsetRotation + m_localRotation;
			// Flipping negates a scale axis after scale and rotation are already set.
			gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * ((m_localFlipX == false) ? 1 : -1), gameObject.transform.localScale.y * ((m_localFlipY == false) ? 1 : -1), gameObject.transform.localScale.z);

		// A hidden sprite keeps its place and active state; only its renderer colours turn fully
		// transparent.
		if (m_localVisible == false || m_offsetVisible == false) {
			if (m_spriteRenderer != null) {
				m_spriteRenderer.color = new Color (0, 0, 0, 0);
			}
			if (m_textMesh != null) {
				m_textMesh.color = new Color (0, 0, 0, 0);
			}
			if (m_textMeshPro != null) {
				m_textMeshPro.color = new Color (0, 0, 0, 0);
			}
		} else {
			if (m_spriteRenderer != null) {
				m_spriteRenderer.color = (m_isParentCopyColor == false) ? m_localColor : m_offsetColor;
			}
			if (m_textMesh != null) {
				m_textMesh.color = (m_isParentCopyColor == false) ? m_localColor : m_offsetColor;
			}
			if (m_textMeshPro != null) {
				m_textMeshPro.color = (m_isParentCopyColor == false) ? m_localColor : m_offsetColor;
			}
		}

		if (m_spriteRenderer != null) {
			// An out-of-range pattern returns here, before the active state is applied and before
			// m_isInitEnd is set.
			if (m_sprites.Length <= m_spritePattern) {
				return;
			}
			m_spriteRenderer.sprite = m_sprites[m_spritePattern];
		}

			// Once its GameObject is switched off, the node gets no Update. Switching it back on
			// relies on setActive(true) or on draw being called directly, as updateAllForced does.
			if (m_offsetActive == false || m_localActive == false) {
				gameObject.SetActive (false);
			} else {
				gameObject.SetActive (true);
			}

		m_isInitEnd = true;
	}

	/// <summary>
	/// Reads the GameObject transform back into local values, undoing draw. It subtracts the
	/// inherited offset, then rotates back by the inherited rotation. Scale is taken as it stands,
	/// so inherited scale, text scale and flips stay folded into it.
	/// </summary>
	public void transformToLocal()
	{
		Quaternion rotation = Quaternion.identity;
		rotation.eulerAngles = m_offsetRotation;
		// m_offsetRotation equals the parent's offset rotation plus its local rotation, the same
		// rotation setOffset applied to the local position.
		setPosition (Quaternion.Inverse (rotation) * (gameObject.transform.position - m_offsetPosition));
		setScale ((Vector2)gameObject.transform.localScale);
		setRotation (gameObject.transform.localRotation.eulerAngles - m_offsetRotation);
	}

	public void addChild(BaseSprite obj)
	{
		obj.setParent (this);
		m_childList.Add (obj);
	}

	/// <summary>
	/// Detaches obj without destroying it. Every entry equal to obj is dropped and obj loses its
	/// parent. The rest are re-added in their old order through addChild.
	/// </summary>
	public void removeChildNoDestroy(BaseSprite obj)
	{
		List<BaseSprite> newChildList = new List<BaseSprite> ();
		for (int i = 0; i < m_childList.Count; i++) {
			if (obj != m_childList [i]) {
				newChildList.Add (m_childList [i]);
			}
		}
		obj.setParent (null);

		m_childList.Clear ();
		for (int i = 0; i < newChildList.Count; i++) {
			this.addChild (newChildList [i]);
		}
	}

	/// <summary>
	/// Works like removeChildNoDestroy, but destroys obj's whole subtree and its GameObject. obj's
	/// m_parent is left as it was. Unity's Destroy takes effect at the end of the frame.
	/// </summary>
	public void removeChild(BaseSprite obj)
	{
		List<BaseSprite> newChildList = new List<BaseSprite> ();
		for (int i = 0; i < m_childList.Count; i++) {
			if (obj != m_childList [i]) {
				newChildList.Add (m_childList [i]);
			}
		}
		obj.removeChildAll ();
		
		GameObject.Destroy (obj.gameObject);

		m_childList.Clear (); 
		for (int i = 0; i < newChildList.Count; i++) {
			this.addChild (newChildList [i]);
		}
	}

	public void removeChildAll()
	{
		// The descendant list is built before anything is destroyed. This node's own GameObject is
		// kept.
		foreach (BaseSprite obj in getChildAll()) {
			if (obj == null) {
				continue;
			}
			obj.m_childList.Clear ();
			if (obj.gameObject != null) {
				GameObject.Destroy (obj.gameObject);
			}
		}

		m_childList.Clear (); 
	}

	public List<BaseSprite> getChildList()
	{
		return m_childList;
	}

	/// <summary>
	/// Flattens the subtree depth first, placing each child after its own descendants. Example:
	/// children B (with child C) and D give [C, B, D]. Returns a new list that never contains this
	/// node.
	/// </summary>
	public List<BaseSprite> getChildAll()
	{
		List<BaseSprite> childList = new List<BaseSprite> ();

		foreach (BaseSprite child in m_childList) {

			List<BaseSprite> getChildList = new List<BaseSprite> ();

			if (child.getChildList().Count > 0) {
				getChildList = child .getChildAll ();
			}

			foreach (BaseSprite spr in getChildList) {
				childList.Add (spr);
			}
			childList.Add (child);
		}

		return childList;
	}

	/// <summary>
	/// Follows m_parent links up to the root; a node with no parent is its own root.
	/// </summary>
	public BaseSprite getFirstParent()
	{
		BaseSprite parent = m_parent;

		if (parent == null) {
			return this;
		}

		while (true) {
			if (parent.m_parent != null) {
				parent = parent.m_parent;
				continue;
			} else {
				break;
			}
		}

		return parent;
	}

	/// <summary>
	/// Searches direct children only, by GameObject name, and returns the first match. Returns
	/// default(T) when nothing matches or name is null. A match of another type makes the cast
	/// throw.
	/// </summary>
	public T findChild<T>(string name)
	{
		foreach (BaseSprite child in m_childList) {
			if (name != null && name.Equals(child.name)) {
				return (T)(object)child;
			}
		}
		return default(T);
	}

	protected void setParent(BaseSprite parent)
	{
		m_parent = parent;
	}

	public BaseSprite getParent()
	{
		return m_parent;
	}

	public void setPosition(Vector3 pos)
	{
		m_localPosition = pos;
	}

	/// <summary>
	/// Keeps the current z, so a depth set with setPositionZ survives 2D moves.
	/// </summary>
	public void setPosition(Vector2 pos)
	{
		m_localPosition = new Vector3 (pos.x, pos.y, m_localPosition.z);
	}

	public void setPosition(float x, float y)
	{
		setPosition(new Vector2(x, y));
	}

	public void setPosition(float x, float y, float z)
	{
		setPosition(new Vector3(x, y, z));
	}

	public Vector3 getPositionVector3()
	{
		return m_localPosition;
	}

	public Vector2 getPosition()
	{
		Vector3 myPosition = m_localPosition;
		return new Vector2 (myPosition.x, myPosition.y);
	}

	/// <summary>
	/// Returns the transform's localPosition. If the GameObject was destroyed, it logs the
	/// exception and returns (-1000000000, 0, 0) instead of throwing.
	/// </summary>
	public Vector3 getPositionWorld()
	{
		Vector3 ret;
		try {
			Vector3 localPosition = gameObject.transform.localPosition;
			ret = localPosition;
		} catch (MissingReferenceException ex) {
			Debug.Log ("" + ex);
			ret = new Vector3 (-1000000000, 0, 0);
		}
		return ret;
	}

	public void setPositionZ(float z)
	{
		Vector3 pos = m_localPosition;
		m_localPosition = new Vector3 (pos.x, pos.y, z);
	}

	public float getPositionZ()
	{
		return m_localPosition.z;
	}

	/// <summary>
	/// Keeps the current z scale.
	/// </summary>
	public void setScale(Vector2 size)
	{
			m_localScale = new Vector3 (size.x, size.y, m_localScale.z);
	}

	public void setScale(float x, float y)
	{
		setScale(new Vector2(x, y));
	}

	public void setScale(float x, float y, float z)
	{
		m_localScale = new Vector3(x, y, z);
	}

	public void setScaleX(float size)
	{
		setScale (new Vector2 (size, m_localScale.y));
	}

	public void setScaleY(float size)
	{
		setScale (new Vector2 (m_localScale.x, size));
	}

	public Vector3 getScaleVector3()
	{
		return m_localScale;
	}

	public Vector2 getScale()
	{
		return new Vector2 (m_localScale.x, m_localScale.y);
	}

	public float getScaleX()
	{
		return m_localScale.x;
	}

	public float getScaleY()
	{
		return m_localScale.y;
	}

	public void setFlipX(bool flag)
	{
		m_localFlipX = flag;
    }

	public void setFlipY(bool flag)
	{
		m_localFlipY = flag;
    }

	public bool getFlipX()
	{
		return m_localFlipX;
	}

	public bool getFlipY()
	{
		return m_localFlipY;
	}

	public void setRotation(Vector3 rotation)
	{
		m_localRotation = rotation;
	}

	public void setRotation(float x, float y, float z)
	{
		m_localRotation = new Vector3 (x, y, z);
	}

	public void setRotationX(float x)
	{
		Vector3 rotation = m_localRotation;
		m_localRotation = new Vector3 (x, rotation.y, rotation.z);
	}

	public void setRotationY(float y)
	{
		Vector3 rotation = m_localRotation;
		m_localRotation = new Vector3 (rotation.x, y, rotation.z);
	}

	public void setRotationZ(float z)
	{
		Vector3 rotation = m_localRotation;
		m_localRotation = new Vector3 (rotation.x, rotation.y, z);
	}

	public Vector3 getRotation()
	{
		return m_localRotation;
	}

	public float getRotationX()
	{
		return m_localRotation.x;
	}

	public float getRotationY()
	{
		return m_localRotation.y;
	}

	public float getRotationZ()
	{
		return m_localRotation.z;
	}

	/// <summary>
	/// Alpha is left unchanged.
	/// </summary>
	public void setColor(float r, float g, float b)
	{
		m_localColor.r = r;
		m_localColor.g = g;
		m_localColor.b = b;
	}

	public void setColor(float r, float g, float b, float a)
	{
		m_localColor.r = r;
		m_localColor.g = g;
		m_localColor.b = b;
		m_localColor.a = a;
	}

	public void setColor(Color col)
	{
		setColor (col.r, col.g, col.b, col.a);
	}

	public Color getColor()
	{
		return m_localColor;
	}

	/// <summary>
	/// Keeps RGB and replaces only alpha.
	/// </summary>
	public void setOpacity(float a)
	{
		Color color = m_localColor;
		setColor (color.r, color.g, color.b, a);
	}

	public float getOpacity()
	{
		return m_localColor.a;
	}

	/// <summary>
	/// No range check here; draw ignores a pattern beyond the end of m_sprites.
	/// </summary>
	public void setPattern(int p)
	{
		m_spritePattern = p;
	}

	public Sprite[] getSprites()
	{
		return m_sprites;
	}

	public int getPattern()
	{
		return m_spritePattern;
	}

	/// <summary>
	/// Sets only this node's flag. Children follow through m_offsetVisible at the root's next
	/// offset pass.
	/// </summary>
	public void setVisible(bool flag)
	{
		m_localVisible = flag;
	}

	public bool isVisible()
	{
		return m_localVisible;
	}

	public void setLayer(int layer)
	{
		gameObject.layer = layer;
	}

	public void setLayer(string name)
	{
		setLayer (LayerMask.NameToLayer (name));
	}

	public int getLayer()
	{
		return gameObject.layer;
	}

	public void setParentCopyColor(bool flag)
	{
		m_isParentCopyColor = flag;
	}

	public bool isParentCopyColor()
	{
		return m_isParentCopyColor;
	}

	public void setParentCopyScale(bool flag)
	{
		m_isParentCopyScale = flag;
    }

	public bool isParentCopyScale()
	{
		return m_isParentCopyScale;
	}

	public void setSpriteType(int type)
	{
		m_spriteType = type;
	}

	public int getSpriteType()
	{
		return m_spriteType;
	}

	public void setObjectType(Type type)
	{
		m_type = type;
	}

	public Type getObjectType()
	{
		return m_type;
	}

	/// <summary>
	/// Turning on takes effect at once for this GameObject and every descendant, because a
	/// switched-off object gets no Update to turn itself back on. A descendant whose own flag is
	/// false is switched on here and off again at its next draw. Turning off only stores the flag;
	/// draw then switches the objects off.
	/// </summary>
	public void setActive(bool flag)
	{
		m_localActive = flag;
		if (m_localActive == true) {
			if (this != null && this.gameObject != null) {
				this.gameObject.SetActive (m_localActive);
			}
			foreach (BaseSprite sprite in getChildAll()) {
				if (sprite != null && sprite.gameObject != null) {
					sprite.gameObject.SetActive (m_localActive);
				}
			}
		}
	}

	public bool isActive()
	{
		return m_localActive;
	}
}

/// <summary>
/// A tree node that adds only a use flag; it draws through the same baseUpdate path.
/// </summary>
public class BaseLayer : BaseSprite {
	protected bool m_useFlag;

	public static BaseLayer create()
	{
		// Added as a component on a new GameObject, so its Unity members can be used.
		BaseLayer layer = new GameObject ().AddComponent<BaseLayer> ();
		layer.setObjectType (layer.GetType ());
		return layer;
	}

	private void Start()
	{
		baseStart ();
	}

	private void Update()
	{
		baseUpdate ();
	}
	
	public void setUseFlag(bool flag)
	{
		m_useFlag = flag;
	}

	public bool isUseFlag()
    {
		return m_useFlag;
    }
}
