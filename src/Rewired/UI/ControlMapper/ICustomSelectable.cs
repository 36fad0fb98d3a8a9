/*
 * Contract for Control Mapper selectables: sprite, colour and animation trigger for the
 * disabled-highlighted state, a flag per direction for automatic navigation, and a cancel event on
 * top of ICancelHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Rewired.UI.ControlMapper {

	public interface ICustomSelectable : ICancelHandler {

		Sprite disabledHighlightedSprite { get; set; }
		Color disabledHighlightedColor { get; set; }
		string disabledHighlightedTrigger { get; set; }

		bool autoNavUp { get; set; }
		bool autoNavDown { get; set; }
		bool autoNavLeft { get; set; }
		bool autoNavRight { get; set; }

		event UnityAction CancelEvent;
	}
}
