//Stand-in for Communication, the base class of the experience manager
//framework that BuiltInCommunication.cs is dropped into. The framework
//can't be had, so this holds only what the written code calls.
namespace ConsoleExperienceManager
{
	class Communication
	{
		public Communication(string arg){
		}
	}
}
