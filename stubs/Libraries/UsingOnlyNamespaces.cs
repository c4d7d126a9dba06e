// Stand-in of the namespaces the app only imports: each holds one internal placeholder so that it exists.
namespace UniversalImageLoader.Core.Download { class Placeholder { } }
namespace Com.Nostra13.Universalimageloader.Core { class Placeholder { } }
namespace NineOldAndroids.Animation { class Placeholder { } }
namespace NineOldAndroids.Animators { class Placeholder { } }
namespace NineOldAndroids.Animations { class Placeholder { } }
namespace Xamarin.Mobile { class Placeholder { } }
namespace ImageViews.Photo { class Placeholder { } }
namespace SMS { class Placeholder { } }
namespace ImageLoaderLibrary { class Placeholder { } }
