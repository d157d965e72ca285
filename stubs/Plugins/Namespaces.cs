// Stand-in namespaces that src names in `using` lines but takes no types from; each needs one (internal) type to exist.
namespace Smooth { internal static class NamespacePlaceholder { } }
namespace DW { internal static class NamespacePlaceholder { } }
namespace Ixnotec { internal static class NamespacePlaceholder { } }
namespace Extensions { internal static class NamespacePlaceholder { } }
namespace Sim { internal static class NamespacePlaceholder { } }
namespace Audio { internal static class NamespacePlaceholder { } }
namespace Epidemic { internal static class NamespacePlaceholder { } }
namespace GameData { internal static class NamespacePlaceholder { } }
namespace CountryData { internal static class NamespacePlaceholder { } }
namespace AssemblyCSharp { internal static class NamespacePlaceholder { } }
namespace Assets.Code { internal static class NamespacePlaceholder { } }
namespace Assets.Scripts.Content { internal static class NamespacePlaceholder { } }
namespace Assets.Scripts.Events { internal static class NamespacePlaceholder { } }
namespace Assets.Scripts.GameInformation { internal static class NamespacePlaceholder { } }
namespace BravoVel.Plague { internal static class NamespacePlaceholder { } }
namespace BravoVel.SaveSystem.Save { internal static class NamespacePlaceholder { } }
