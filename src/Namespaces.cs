namespace C
{
}

namespace C.Collections
{
}

namespace UX.UI.ObjectPool
{
}
