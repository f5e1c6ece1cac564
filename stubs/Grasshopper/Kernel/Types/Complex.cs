// Stand-in for Grasshopper (Rhino's node editor), not the real library: the complex number value type.
namespace Grasshopper.Kernel.Types
{
    public partial struct Complex
    {
        public Complex(double real, double imaginary) { Real = real; Imaginary = imaginary; }

        public double Real { get; }
        public double Imaginary { get; }

        public override string ToString() => Imaginary < 0 ? $"{Real}-{-Imaginary}i" : $"{Real}+{Imaginary}i";
    }
}
