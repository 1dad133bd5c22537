/*
 * Stand-in for user32.dll under Mono on X11: the six functions that PixClip's
 * Microsoft.Win32Api.User calls (SetClipboardViewer, ChangeClipboardChain, RegisterHotKey,
 * UnregisterHotKey, FindWindow, SendMessage). Windows' window manager is not rebuilt here.
 *
 * A window handle is the X window of a Mono control. Messages reach the control's WndProc
 * as Mono's own posted messages do: a ClientMessage of type _SWF_PostMessageAtom with
 * data.l = {hwnd, msg, wParam, lParam}. They are posted, so SendMessage does not wait.
 * A thread on its own X connection watches the owner of the CLIPBOARD selection (each new
 * owner sends WM_DRAWCLIPBOARD to the viewer) and receives the grabbed hotkeys (each press
 * sends WM_HOTKEY).
 * Built by stubs/prepare: gcc -shared -fPIC user32.c -lX11 -lpthread
 */
#include <X11/Xlib.h>
#include <poll.h>
#include <pthread.h>
#include <string.h>

#define WM_DRAWCLIPBOARD 0x0308
#define WM_CHANGECBCHAIN 0x030D
#define WM_HOTKEY 0x0312
#define MOD_ALT 1
#define MOD_CONTROL 2
#define MOD_SHIFT 4
#define MOD_WIN 8
#define MAX_HOTKEYS 64

typedef struct
{
	Window hwnd;
	int id;
	unsigned int mask;
	KeyCode keycode;
} HotKey;

/* Everything below is used only while holding lock. */
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *display;
static Atom postAtom;
static Atom clipboardAtom;
static Window clipboardOwner;
static Window clipboardViewer;
static HotKey hotKeys[MAX_HOTKEYS];
static int hotKeyCount;
static int requestFailed;
static XErrorHandler previousErrorHandler;

/* Caps Lock and Num Lock must not keep a hotkey from firing. */
static const unsigned int lockMasks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };

/* Errors on this connection (a window gone, a key grabbed by another program) are noted,
   not fatal; others go to the handler that was there before. */
static int OnError(Display *errorDisplay, XErrorEvent *error)
{
	if (errorDisplay == display)
	{
		requestFailed = 1;
		return 0;
	}
	return previousErrorHandler(errorDisplay, error);
}

static void Post(Window hwnd, int msg, long wParam, long lParam)
{
	XEvent event;
	memset(&event, 0, sizeof(event));
	event.xclient.type = ClientMessage;
	event.xclient.window = hwnd;
	event.xclient.message_type = postAtom;
	event.xclient.format = 32;
	event.xclient.data.l[0] = hwnd;
	event.xclient.data.l[1] = msg;
	event.xclient.data.l[2] = wParam;
	event.xclient.data.l[3] = lParam;
	XSendEvent(display, hwnd, False, NoEventMask, &event);
	XFlush(display);
}

static void *Watch(void *unused)
{
	struct pollfd connection = { ConnectionNumber(display), POLLIN, 0 };
	XEvent event;
	Window owner;
	int i;

	for (;;)
	{
		poll(&connection, 1, 100);
		pthread_mutex_lock(&lock);
		while (XPending(display))
		{
			XNextEvent(display, &event);
			if (event.type != KeyPress)
				continue;
			for (i = 0; i < hotKeyCount; i++)
				if (hotKeys[i].keycode == event.xkey.keycode
					&& hotKeys[i].mask == (event.xkey.state & ~(LockMask | Mod2Mask)))
					Post(hotKeys[i].hwnd, WM_HOTKEY, hotKeys[i].id, 0);
		}
		owner = XGetSelectionOwner(display, clipboardAtom);
		if (owner != clipboardOwner)
		{
			clipboardOwner = owner;
			if (clipboardViewer != 0)
				Post(clipboardViewer, WM_DRAWCLIPBOARD, 0, 0);
		}
		pthread_mutex_unlock(&lock);
	}
	return NULL;
}

/* Opens the connection and starts the watching thread on first use; false without X. */
static int Open(void)
{
	pthread_t thread;
	if (display != NULL)
		return 1;
	display = XOpenDisplay(NULL);
	if (display == NULL)
		return 0;
	previousErrorHandler = XSetErrorHandler(OnError);
	postAtom = XInternAtom(display, "_SWF_PostMessageAtom", False);
	clipboardAtom = XInternAtom(display, "CLIPBOARD", False);
	clipboardOwner = XGetSelectionOwner(display, clipboardAtom);
	pthread_create(&thread, NULL, Watch, NULL);
	pthread_detach(thread);
	return 1;
}

int SetClipboardViewer(int hwnd)
{
	int previous = 0;
	pthread_mutex_lock(&lock);
	if (Open())
	{
		previous = clipboardViewer;
		clipboardViewer = hwnd;
	}
	pthread_mutex_unlock(&lock);
	return previous;
}

int ChangeClipboardChain(long hwndRemove, long hwndNewNext)
{
	pthread_mutex_lock(&lock);
	if (clipboardViewer == hwndRemove)
		clipboardViewer = hwndNewNext;
	else if (clipboardViewer != 0)
		Post(clipboardViewer, WM_CHANGECBCHAIN, hwndRemove, hwndNewNext);
	pthread_mutex_unlock(&lock);
	return 1;
}

static void Ungrab(HotKey *hotKey)
{
	int i;
	for (i = 0; i < 4; i++)
		XUngrabKey(display, hotKey->keycode, hotKey->mask | lockMasks[i], DefaultRootWindow(display));
}

/* vk is a Keys value; for A-Z and 0-9 it equals the X keysym. */
int RegisterHotKey(long hwnd, int id, unsigned int modifiers, unsigned int vk)
{
	HotKey hotKey;
	int i, registered = 0;

	pthread_mutex_lock(&lock);
	if (Open() && hotKeyCount < MAX_HOTKEYS && (hotKey.keycode = XKeysymToKeycode(display, vk)) != 0)
	{
		hotKey.hwnd = hwnd;
		hotKey.id = id;
		hotKey.mask = ((modifiers & MOD_ALT) ? Mod1Mask : 0) | ((modifiers & MOD_CONTROL) ? ControlMask : 0)
			| ((modifiers & MOD_SHIFT) ? ShiftMask : 0) | ((modifiers & MOD_WIN) ? Mod4Mask : 0);
		/* As on Windows, a combination that is already registered can't be registered again. */
		for (i = 0; i < hotKeyCount; i++)
			if (hotKeys[i].keycode == hotKey.keycode && hotKeys[i].mask == hotKey.mask)
				break;
		if (i == hotKeyCount)
		{
			XSync(display, False);
			requestFailed = 0;
			for (i = 0; i < 4; i++)
				XGrabKey(display, hotKey.keycode, hotKey.mask | lockMasks[i], DefaultRootWindow(display),
						 False, GrabModeAsync, GrabModeAsync);
			XSync(display, False);
			if (requestFailed)
			{
				Ungrab(&hotKey);
				XSync(display, False);
			}
			else
			{
				hotKeys[hotKeyCount++] = hotKey;
				registered = 1;
			}
		}
	}
	pthread_mutex_unlock(&lock);
	return registered;
}

int UnregisterHotKey(long hwnd, int id)
{
	int i, found = 0;
	pthread_mutex_lock(&lock);
	for (i = 0; i < hotKeyCount; i++)
	{
		if (hotKeys[i].hwnd == (Window) hwnd && hotKeys[i].id == id)
		{
			Ungrab(&hotKeys[i]);
			XFlush(display);
			hotKeys[i] = hotKeys[--hotKeyCount];
			found = 1;
			break;
		}
	}
	pthread_mutex_unlock(&lock);
	return found;
}

/* Mono names the top-level X window after the form's Text; the form's Handle is its child. */
static Window Find(Window window, const char *windowName)
{
	Window root, parent, *children = NULL, found = 0;
	unsigned int count, i;
	char *name = NULL;
	int match = 0;

	if (XFetchName(display, window, &name) && name != NULL)
	{
		match = strcmp(name, windowName) == 0;
		XFree(name);
	}
	if (!XQueryTree(display, window, &root, &parent, &children, &count))
		return 0;
	if (match && count > 0)
		found = children[0];
	for (i = 0; !match && found == 0 && i < count; i++)
		found = Find(children[i], windowName);
	if (children != NULL)
		XFree(children);
	return found;
}

int FindWindow(const char *className, const char *windowName)
{
	Window found = 0;
	pthread_mutex_lock(&lock);
	if (windowName != NULL && Open())
		found = Find(DefaultRootWindow(display), windowName);
	pthread_mutex_unlock(&lock);
	return found;
}

int SendMessage(int hwnd, int msg, int wParam, int lParam)
{
	if (hwnd == 0)
		return 0;
	pthread_mutex_lock(&lock);
	if (Open())
		Post(hwnd, msg, wParam, lParam);
	pthread_mutex_unlock(&lock);
	return 0;
}
