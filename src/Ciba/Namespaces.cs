// The maker's namespaces that the game's `using` lines name. The game takes no type from them,
// so each only has to exist.
namespace CibaLibs { }
namespace CibaExtend { }
namespace Ciba.VirusSurvival { }
namespace CibaUtils { }
namespace Ciba.Lib { }
namespace CibaTween { }
namespace CibaPool { }
namespace CibaAction { }
namespace SpecialEffect { }
namespace Scenario { }
namespace Map { }
