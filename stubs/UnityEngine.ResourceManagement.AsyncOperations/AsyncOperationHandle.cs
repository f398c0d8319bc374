// Stand-in for Addressables' AsyncOperationHandle (always already done), not the real package.
using System.Collections;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    // Yieldable like Unity's: as an IEnumerator it is finished at once.
    public struct AsyncOperationHandle<TObject> : IEnumerator
    {
        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => false;
        void IEnumerator.Reset() { }
    }
}
