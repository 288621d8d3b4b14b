// Stand-in for the Firebase Analytics SDK: the scripts only name its namespace; analytics events go
// through AdsManager.SetEvent.
namespace Firebase.Analytics
{
}
