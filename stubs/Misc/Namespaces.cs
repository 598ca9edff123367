// Stand-in for the namespaces of add-ons the scripts import but take nothing from:
// 2D Toolkit's UI demo scripts, a prototyping tool kit and the Unibill billing add-on.
namespace tk2dUI2DDemo { }
namespace ProtoTools { }
namespace Unibill { }
