/*
 * Names four player slots, numbered 0 to 3 in declaration order.
 */
namespace GGJ2018 {
    public enum PlayersId {
        Player1, Player2, Player3, Player4
    }
}
