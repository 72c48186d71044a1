// The BRAROTIA web client: logs in over the WebSocket, shows a host screen on a canvas, sends
// mouse and keyboard input, asks for rights, uses the host clipboard and transfers files.
// Commands travel both ways as "NAME v1,v2,...>" in text frames.
(function () {
  'use strict';

  var defaults = window.brarotiaDefaults || {};
  var layouts = window.brarotiaKeyLayouts;
  var RIGHTS = ['MOUSE', 'KEYBOARD', 'TOUCH', 'VIEW', 'IODOWNLOAD', 'IOUPLOAD', 'IOLIST', 'SETCLIPBOARD', 'GETCLIPBOARD'];
  var BUTTONS = ['L', 'M', 'R'];
  var CHUNK = 64 * 1024;

  function $(id) { return document.getElementById(id); }
  var canvas = $('screen'), context = canvas.getContext('2d');

  // ---- Values: quoted when they hold " \ , : ; # (and > or edge spaces, which the framing and
  // trimming would lose); inside quotes " # \ ; , are backslash-escaped.

  function encodeValue(value) {
    value = value == null ? '' : String(value);
    if (!/["\\,:;#>]|^\s|\s$/.test(value))
      return value;
    return '"' + value.replace(/["#\\;,]/g, '\\$&') + '"';
  }

  function decodeValue(value) {
    if (value.length > 1 && value.charAt(0) === '"' && value.charAt(value.length - 1) === '"')
      value = value.slice(1, -1);
    return value.indexOf('\\') === -1 ? value : value.replace(/\\([\s\S])/g, '$1');
  }

  function splitValues(text) {
    var values = [], start = 0, quoted = false;
    for (var i = 0; i < text.length; i++) {
      var c = text.charCodeAt(i);
      if (c === 92) i++;
      else if (c === 34) quoted = !quoted;
      else if (c === 44 && !quoted) {
        values.push(decodeValue(text.substring(start, i)));
        start = i + 1;
      }
    }
    values.push(decodeValue(text.substring(start)));
    return values;
  }

  // ---- Connection

  var socket = null, inBuffer = '', inPos = 0, inQuoted = false;

  function connect(onOpen) {
    var url = (location.protocol === 'https:' ? 'wss://' : 'ws://') + location.host + '/websocket';
    var query = location.search.substring(1).split('&'), token = null, direction = null;
    for (var i = 0; i < query.length; i++) {
      if (query[i].indexOf('token=') === 0) token = query[i];
      if (query[i].indexOf('direction=') === 0) direction = query[i];
    }
    if (token && direction)
      url += '?' + token + '&' + direction;
    inBuffer = ''; inPos = 0; inQuoted = false;
    socket = new WebSocket(url);
    socket.onopen = onOpen;
    socket.onmessage = function (e) { receive(e.data); };
    socket.onclose = function () {
      socket = null;
      if (loggedIn) ended('Disconnected');
    };
  }

  function send(name, values) {
    if (!socket || socket.readyState !== WebSocket.OPEN)
      return;
    socket.send(name + (values && values.length ? ' ' + values.map(encodeValue).join(',') : '') + '>');
  }

  // Cuts the text at each '>' outside quotes; a command cut short waits for the next frame.
  function receive(text) {
    inBuffer += text;
    var start = 0, i = inPos;
    for (; i < inBuffer.length; i++) {
      var c = inBuffer.charCodeAt(i);
      if (c === 92) i++;
      else if (c === 34) inQuoted = !inQuoted;
      else if (c === 62 && !inQuoted) {
        execute(inBuffer.substring(start, i));
        start = i + 1;
      }
    }
    inBuffer = inBuffer.substring(start);
    inPos = i - start;
  }

  function execute(text) {
    text = text.trim();
    if (!text) return;
    var space = text.indexOf(' ');
    var name = space === -1 ? text : text.substring(0, space);
    var handler = handlers[name];
    if (!handler) return;
    try {
      handler(space === -1 ? [] : splitValues(text.substring(space + 1)));
    } catch (e) {
      showStatus(name + ': ' + e.message, true);
    }
  }

  function showStatus(text, error) {
    $('status').textContent = text;
    $('status').className = error ? 'error' : '';
  }

  // ---- Session

  var loggedIn = false, closing = false;
  var screens = {}, rights = {}, current = null;

  function ended(message) {
    loggedIn = false;
    current = null;
    clearTimeout(frameTimer);
    for (var id in transfers)
      if (!transfers[id].done) finish(transfers[id], 'stopped');
    showStatus(message, !closing);
    $('loginError').textContent = message;
    $('main').hidden = true;
    $('user').hidden = true;
    $('login').hidden = false;
    if (socket) socket.close();
  }

  $('login').onsubmit = function (e) {
    e.preventDefault();
    $('loginError').textContent = '';
    var login = function () { send('LOGIN', [$('loginUser').value, $('loginPassword').value]); };
    if (socket && socket.readyState === WebSocket.OPEN) login();
    else connect(login);
  };

  $('closeSession').onclick = function () {
    closing = true;
    send('CLOSESESSION');
  };

  $('quality').value = String(defaults.quality || 2);
  $('quality').onchange = function () { send('QUALITY', ['SET', this.value]); };
  $('screens').onchange = function () { openScreen(this.value); };
  $('togglePanel').onclick = function () { $('panel').hidden = !$('panel').hidden; };

  var handlers = {
    LOGIN: function (v) {
      if (v[0] !== 'SUCCESS') {
        $('loginError').textContent = v[1] || 'Login failed';
        return;
      }
      loggedIn = true;
      closing = false;
      screens = {};
      rights = {};
      $('screens').innerHTML = '';
      $('userName').textContent = v[1];
      $('user').hidden = false;
      $('login').hidden = true;
      $('main').hidden = false;
      showStatus('Logged in');
      send('INIT');
    },
    SCREEN: function (v) {
      screens[v[0]] = { left: +v[1], top: +v[2], width: +v[3], height: +v[4] };
      var option = document.createElement('option');
      option.value = option.textContent = v[0];
      $('screens').appendChild(option);
    },
    ACCESS: function (v) {
      if (v[0] !== 'SET') return;
      rights[v[1]] = parsePermissions(v[2]);
      if (!current) {
        openScreen(v[1]);
        if (allowed('IOLIST')) listFiles('');
      } else if (v[1] === current) {
        showRights();
      }
    },
    QUALITY: function (v) { if (v[0] === 'SET') $('quality').value = v[1]; },
    KEYMAP: function (v) { layouts.hostLayout = v; },
    OPENSCREEN: function (v) {
      if (v[0] !== current) return;
      canvas.width = +v[1];
      canvas.height = +v[2];
      send('STARTSCREEN', [current]);
      nextImage();
    },
    IMAGE: function (v) { if (v[0] === current) drawArea(v); },
    FRAME: function (v) {
      if (v[0] !== current) return;
      frameDelay = +v[1] ? 20 : 100;
      frameDone = true;
      flushDraws();
    },
    CLOSESESSION: function () {
      ended(closing ? 'Session closed' : 'Session ended by the desktop user');
    },
    ERROR: function (v) { showStatus(v[1] || v[0], true); },
    CLIPBOARD: function (v) { if (v[0] === 'GET') $('clipboardText').value = v[2] || ''; },
    IO: function (v) { onIO(v); }
  };

  // ---- View: NEXTIMAGE brings IMAGE areas and a FRAME; areas are drawn in the order they came.

  var frameTimer = null, frameDelay = 100, frameDone = false, drawQueue = [];

  function openScreen(name) {
    if (current && current !== name)
      send('CLOSESCREEN', [current]);
    clearTimeout(frameTimer);
    drawQueue = [];
    frameDone = false;
    current = name;
    $('screens').value = name;
    $('loading').hidden = false;
    showRights();
    send('OPENSCREEN', [name, permissionsToString(rights[name] || {})]);
  }

  function nextImage() {
    if (current) send('NEXTIMAGE', [current]);
  }

  function drawArea(v) {
    var item = { image: new Image(), left: +v[1], top: +v[2], ready: false };
    item.image.onload = item.image.onerror = function () { item.ready = true; flushDraws(); };
    drawQueue.push(item);
    item.image.src = 'data:image/' + v[5] + ';base64,' + v[6];
  }

  function flushDraws() {
    while (drawQueue.length && drawQueue[0].ready) {
      var item = drawQueue.shift();
      if (item.image.naturalWidth) {
        context.drawImage(item.image, item.left, item.top);
        $('loading').hidden = true;
      }
    }
    if (frameDone && !drawQueue.length) {
      frameDone = false;
      frameTimer = setTimeout(nextImage, frameDelay);
    }
  }

  // ---- Rights

  function parsePermissions(text) {
    var result = {};
    (text || '').split(';').forEach(function (pair) {
      var kv = pair.split('=');
      result[kv[0]] = kv[1] === 'TRUE';
    });
    return result;
  }

  function permissionsToString(perms) {
    return RIGHTS.map(function (n) { return n + '=' + (perms[n] ? 'TRUE' : 'FALSE'); }).join(';');
  }

  function allowed(right) {
    var r = current ? rights[current] : null;
    return !!(r && r[right]);
  }

  RIGHTS.forEach(function (name) {
    var label = document.createElement('label');
    label.innerHTML = '<input type="checkbox" value="' + name + '"> ' + name + ' ';
    $('rights').appendChild(label);
  });

  function showRights() {
    var boxes = $('rights').getElementsByTagName('input');
    for (var i = 0; i < boxes.length; i++)
      boxes[i].checked = allowed(boxes[i].value);
    $('getClipboard').disabled = !allowed('GETCLIPBOARD');
    $('setClipboard').disabled = !allowed('SETCLIPBOARD');
    $('listFiles').disabled = !allowed('IOLIST');
    $('upload').disabled = !allowed('IOUPLOAD');
    canvas.style.cursor = allowed('MOUSE') ? 'crosshair' : 'default';
  }

  $('requestRights').onclick = function () {
    var wanted = {}, boxes = $('rights').getElementsByTagName('input');
    for (var i = 0; i < boxes.length; i++)
      wanted[boxes[i].value] = boxes[i].checked;
    send('REQUESTPERMISSION', [current, permissionsToString(wanted)]);
    showStatus('Rights asked from the desktop user');
  };
  $('getRights').onclick = function () { send('ACCESS', ['GET', current]); };

  // ---- Mouse and keyboard: coordinates in screen pixels, sent only with the rights.

  var moveTimer = null, lastMove = null;

  function mouse(name, e, button) {
    if (!current || !allowed('MOUSE') || !canvas.width) return;
    var rect = canvas.getBoundingClientRect();
    var x = Math.round((e.clientX - rect.left) * canvas.width / rect.width);
    var y = Math.round((e.clientY - rect.top) * canvas.height / rect.height);
    x = Math.max(0, Math.min(canvas.width - 1, x));
    y = Math.max(0, Math.min(canvas.height - 1, y));
    send(name, [current, x, y, button]);
  }

  canvas.addEventListener('mousemove', function (e) {
    lastMove = e;
    if (!moveTimer)
      moveTimer = setTimeout(function () { moveTimer = null; mouse('MM', lastMove, 'L'); }, 50);
  });
  canvas.addEventListener('mousedown', function (e) {
    e.preventDefault();
    canvas.focus();
    clearTimeout(moveTimer); moveTimer = null;
    mouse('MD', e, BUTTONS[e.button] || 'L');
  });
  canvas.addEventListener('mouseup', function (e) {
    clearTimeout(moveTimer); moveTimer = null;
    mouse('MU', e, BUTTONS[e.button] || 'L');
  });
  canvas.addEventListener('contextmenu', function (e) { e.preventDefault(); });
  canvas.addEventListener('wheel', function (e) {
    e.preventDefault();
    if (e.deltaY) mouse(e.deltaY < 0 ? 'MD' : 'MU', e, 'S');
  }, { passive: false });

  function key(name, e) {
    if (!current || !allowed('KEYBOARD')) return;
    e.preventDefault();
    send(name, [layouts.toVirtualKey(e.keyCode), e.key && e.key.length === 1 ? e.key : 'NULL']);
  }
  canvas.addEventListener('keydown', function (e) { key('KD', e); });
  canvas.addEventListener('keyup', function (e) { key('KU', e); });

  // ---- Clipboard

  $('getClipboard').onclick = function () { send('CLIPBOARD', ['GET', 'TEXT']); };
  $('setClipboard').onclick = function () { send('CLIPBOARD', ['SET', 'TEXT', $('clipboardText').value]); };

  // ---- Files: virtual paths are entry names joined by '/'; "" lists the roots.

  var filePath = '';

  function join(path, name) { return path ? path + '/' + name : name; }
  function listFiles(path) { send('IO', ['LIST', path, 'NAME']); }
  function formatDate(text) { var d = new Date(text); return isNaN(d) ? (text || '') : d.toLocaleString(); }

  $('listFiles').onclick = function () { listFiles(filePath); };

  function showFiles(path, json) {
    filePath = path;
    $('filePath').textContent = '/' + path;
    var body = $('files').tBodies[0];
    body.innerHTML = '';
    var entries = JSON.parse(json || '[]');
    if (path)
      entries.unshift({ name: '..', type: 'UP' });
    entries.forEach(function (entry) {
      var row = body.insertRow(), link = document.createElement('a');
      link.textContent = entry.name;
      link.onclick = function () {
        if (entry.type === 'UP') listFiles(path.split('/').slice(0, -1).join('/'));
        else if (entry.type === 'FOLDER') listFiles(join(path, entry.name));
        else if (allowed('IODOWNLOAD')) download(entry);
        else showStatus('No download right', true);
      };
      row.insertCell().appendChild(link);
      row.insertCell().textContent = entry.type === 'FILE' ? entry.size : '';
      row.insertCell().textContent = entry.created ? formatDate(entry.created) : '';
      row.insertCell().textContent = entry.modified ? formatDate(entry.modified) : '';
      row.insertCell().textContent = entry.type === 'UP' ? '' : entry.type;
    });
  }

  // ---- Transfers

  var transfers = {}, transferCount = 0;

  function newTransfer(kind, name, size) {
    var t = {
      id: kind + (++transferCount) + Math.random().toString(36).slice(2, 8),
      kind: kind, name: name, size: size, pos: 0, chunks: [], state: 'waiting', done: false,
      row: document.createElement('div'), text: document.createElement('span'),
      progress: document.createElement('progress'), cancel: document.createElement('button')
    };
    t.cancel.textContent = 'Cancel';
    t.cancel.onclick = function () {
      send('IO', ['CANCEL', t.id]);
      finish(t, 'cancelled');
    };
    t.row.appendChild(t.text);
    t.row.appendChild(t.progress);
    t.row.appendChild(t.cancel);
    $('transfers').appendChild(t.row);
    transfers[t.id] = t;
    update(t);
    return t;
  }

  function update(t) {
    var percent = t.size ? Math.floor(t.pos * 100 / t.size) : (t.done ? 100 : 0);
    t.text.textContent = (t.kind === 'D' ? 'Download ' : 'Upload ') + t.name + ': ' + t.state +
      ' ' + t.pos + '/' + t.size + ' (' + percent + '%) ';
    t.progress.max = 100;
    t.progress.value = percent;
    t.cancel.disabled = t.done;
  }

  function finish(t, state) {
    t.done = true;
    t.state = state;
    update(t);
  }

  function download(entry) {
    var t = newTransfer('D', entry.name, entry.size);
    send('IO', ['OPEN', t.id, 'DOWNLOAD', join(filePath, entry.name), 'BYTESTREAM', entry.name, entry.size + '#' + entry.modified]);
  }

  $('upload').onclick = function () {
    var file = $('uploadFile').files[0];
    if (!file) return;
    var t = newTransfer('U', file.name, file.size);
    t.file = file;
    t.folder = filePath;
    send('IO', ['OPEN', t.id, 'UPLOAD', filePath, 'BYTESTREAM', file.name, file.size + '#' + new Date(file.lastModified).toISOString()]);
  };

  function toBase64(bytes) {
    var binary = '';
    for (var i = 0; i < bytes.length; i += 0x8000)
      binary += String.fromCharCode.apply(null, bytes.subarray(i, i + 0x8000));
    return btoa(binary);
  }

  function sendChunk(t, pos) {
    var end = Math.min(pos + CHUNK, t.size), reader = new FileReader();
    t.awaitingNext = false;
    reader.onload = function () {
      if (t.done) return;
      var last = end >= t.size;
      send('IO', ['DATA', t.id, last ? 'CLOSE' : 'MORE', pos, 'data:application/octet-stream;base64,' + toBase64(new Uint8Array(reader.result))]);
      t.pos = end;
      if (last) {
        finish(t, 'done');
        if (filePath === t.folder) listFiles(filePath);
      } else {
        t.awaitingNext = true;
        update(t);
      }
    };
    reader.readAsArrayBuffer(t.file.slice(pos, end));
  }

  function receiveChunk(t, more, pos, data) {
    var binary = atob(data.substring(data.indexOf(',') + 1)), bytes = new Uint8Array(binary.length);
    for (var i = 0; i < binary.length; i++)
      bytes[i] = binary.charCodeAt(i);
    t.chunks.push(bytes);
    t.pos = pos + bytes.length;
    if (more === 'MORE') {
      send('IO', ['NEXT', t.id, t.pos]);
      update(t);
      return;
    }
    var url = URL.createObjectURL(new Blob(t.chunks, { type: 'application/octet-stream' }));
    var link = document.createElement('a');
    link.href = url;
    link.download = t.name;
    document.body.appendChild(link);
    link.click();
    link.remove();
    setTimeout(function () { URL.revokeObjectURL(url); }, 60000);
    t.chunks = [];
    finish(t, 'done');
  }

  function onIO(v) {
    if (v[0] === 'LIST') {
      showFiles(v[1], v[2]);
      return;
    }
    var t = transfers[v[1]];
    if (!t) return;
    switch (v[0]) {
      case 'ACCEPT':
        t.state = 'running';
        update(t);
        if (t.kind === 'D') send('IO', ['START', t.id, 0]);
        else sendChunk(t, 0);
        break;
      case 'DATA':
        if (!t.done) receiveChunk(t, v[2], +v[3], v[4]);
        break;
      case 'NEXT':
        if (!t.done && t.awaitingNext) sendChunk(t, +v[2]);
        break;
      case 'CANCELLED':
        finish(t, 'cancelled');
        break;
      case 'FAILED':
        finish(t, 'failed ' + (v[2] || ''));
        break;
    }
  }
})();
