// Key codes for KD/KU: KeyboardEvent.keyCode is a Windows virtual-key code in most browsers;
// vkFix maps the few codes some browsers report differently to the Windows ones.
// hostLayout keeps the host's layout from the server's KEYMAP command.
var brarotiaKeyLayouts = {
  vkFix: { 59: 186, 61: 187, 173: 189, 224: 91 },
  hostLayout: null,
  toVirtualKey: function (keyCode) {
    return this.vkFix[keyCode] || keyCode;
  }
};
