/*
 * Delegate type that takes a WWWWraper, for network-request-finished callbacks.
 */
using UnityEngine;

namespace Syrivel.Utils
{
    public delegate void WWWNetworkRequestFinished(WWWWraper wp);
}
