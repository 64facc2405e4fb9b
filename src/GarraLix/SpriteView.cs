/*
 * A concrete sprite view that adds nothing to SpriteBaseView.
 */
namespace GarraLix
{
    public class SpriteView : SpriteBaseView
    {

    }
}
