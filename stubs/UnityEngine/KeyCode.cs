// Stand-in for Unity's KeyCode (engine stand-in): the keys the host can press.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	}
}
