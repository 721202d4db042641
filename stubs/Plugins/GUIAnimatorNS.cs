// Stand-in for GUI Animator (outside plug-in): the callers only name its namespace in a using.
namespace GUIAnimatorNS { }
