/*
 * Number cell view that can be pressed, popped and unpopped, and reports whether it is popped
 * through IsPopped.
 */
namespace GarraLix {
	public interface INumberView : ICellView {
		bool IsPopped { get; }

		void Press();
		void Pop();
		void UnPop();
	}
}
