// Stand-in for Easy Font (EasyFontTextMesh, a text mesh in the game world): keeps the text only.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text { get; set; } = "";
}
