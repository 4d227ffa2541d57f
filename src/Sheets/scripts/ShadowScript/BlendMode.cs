/// <summary>
/// Named blend operations with fixed integer values starting at zero.
/// </summary>
public enum BlendMode {
	Copy = 0,
	Multiply = 1,
	MultiplyDouble = 2,
	Add = 3,
	AddSmoooth = 4,
	Blend = 5,
}
