// Stand-in for Unity's Mathematics package (Unity.Mathematics), which can't be had here. The scripts
// name the namespace but use nothing from it, so it is empty.
namespace Unity.Mathematics { }
