// Namespaces of the game's libraries that some files import without using a type from them.
namespace ProjectMarsh { }
namespace DoDo.Tools.Singleton { }
namespace BW.Lib { }
