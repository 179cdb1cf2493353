/*
 * Holds one background entry: a URL, a texture and texts, starting as empty, null and null.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUpdateBackgroundPicGroup{

	public string m_url;
	public Texture m_texture;
	public List<string> m_texts;
	public UIUpdateBackgroundPicGroup() {
		m_url = string.Empty;
        m_texture = null;
        m_texts = null;
	}
}
