/*
 * Has no members; sending one through IUiRequest.Request signals a window close.
 */
namespace Act46ApplicationLib.UiRequest {
    public class CloseWindowRequest {}
}
