// Stand-in for namespaces that the scripts import but call nothing from (ProBuilder2 and Unity's
// SceneManagement). Compiled into the game's own assembly, since an empty namespace does not cross
// an assembly.
namespace ProBuilder2.Common { }
namespace UnityEngine.SceneManagement { }
