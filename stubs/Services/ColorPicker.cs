// Stand-in for the uCPf colour picker asset: a component that holds the picked colour.
using UnityEngine;

namespace uCPf
{
    public class ColorPicker : MonoBehaviour
    {
        public Color color = Color.white;
    }
}
