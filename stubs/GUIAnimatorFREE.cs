// Stand-in for the third-party GUI Animator FREE asset: the scripts only name its namespace.
namespace GUIAnimatorFREE
{
}
