// Bob walks from his cottage to the tavern, where he can talk and trade.
/**
 * place[name, door] and open[door] are fixed tuples.
 * $player[name, place] and $item[name, owner] change as the game goes.
 */
place[Cottage, CottageDoor]
place[Tavern, TavernDoor]
open[TavernDoor]
$player[Bob, Cottage]
$item[Sword, Bob]
$item[Shield, Tom]
init {
	CreatePlace(Cottage, Cottage)
	CreatePlace(Tavern, Tavern)
	CreateCharacter(Bob, B)
	SetPosition(Bob, Cottage)
	ShowMenu()
}
when input Selected Start {
	HideMenu();
	// Only places whose door is in an open tuple pass the forall below, so just TavernDoor gets a
	// Go icon.
	SetCameraFocus(Bob); wait 1
	forall place[1] = open[0]
	EnableIcon(Go, Exit, place[1], place[0], true);
}
when input Go place[1] {
	WalkTo(Bob, place[1]); wait succeeded
	$player[1] = place[0];
	forall place[0] = $player[1]
	Enter(Bob, place[1], true); wait started
	forall $item[1] = Bob
	ShowItem($item[0]); wait succeeded
}
when input Talk $player[0] & $player[1] = Tavern {
	ShowDialog();
	-$item[Sword,Bob];
	$item[Ale,Bob];
	// With no condition this goes over every item, Tom's Shield too, in the order added, so Ale
	// shows last.
	forall $item[0]
	ShowItem($item[0]); wait 1
}
when input Selected Quit {
	forall place[0] = Tavern
	DisableIcon(Go, place[1]);
	// Unlike the filter above, every place's door is hidden.
	forall place[0]
	HideIcon(place[1]);
	GameOver();
}
