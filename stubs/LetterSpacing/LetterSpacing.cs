// Stand-in for the LetterSpacing UI text effect: keeps the spacing the game sets (there is no text mesh to space).
using UnityEngine;

public class LetterSpacing : MonoBehaviour
{
	public float spacing;
}
