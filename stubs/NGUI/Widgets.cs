// Stand-in for the NGUI UI kit's widgets (UIWidget, UILabel, UITexture): what a widget shows (its
// colour, text, material), with nothing drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	private Color m_color = new Color(1f, 1f, 1f, 1f);
	private Material m_material;

	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public virtual Material material
	{
		get { return m_material; }
		set { m_material = value; }
	}
}

public class UILabel : UIWidget
{
	private string m_text = "";

	public string text
	{
		get { return m_text; }
		set { m_text = value == null ? "" : value; }
	}
}

public class UITexture : UIWidget
{
	// A texture widget always draws through a material: one is made for it when none was given.
	public override Material material
	{
		get
		{
			if (base.material == null)
			{
				Material made = new Material();
				made.name = name + " (UITexture)";
				base.material = made;
			}
			return base.material;
		}
		set { base.material = value; }
	}
}
