/*
 * Stand-in for coredll.dll, the system library of the Windows CE handheld the program was
 * written for. Only the entries that the program reaches are here. The handheld's folders lie
 * under a device root folder: $BRIDGE_DEVICE_ROOT, by default $HOME. Paths are handed back as
 * the handheld writes them, with backslashes, in UTF-16; MONO_IOMAP=all maps them to this
 * machine's files. There is no window in front and no soft keyboard.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

#define CSIDL_PERSONAL 5
#define CSIDL_FONTS 20

static void make_dirs(char *path)
{
	for (char *p = path + 1; *p; p++) {
		if (*p == '/') {
			*p = 0;
			mkdir(path, 0755);
			*p = '/';
		}
	}
	mkdir(path, 0755);
}

int SHGetSpecialFolderPath(int hwndOwner, uint16_t *lpszPath, int nFolder, int fCreate)
{
	const char *sub;
	char path[1000];
	const char *root = getenv("BRIDGE_DEVICE_ROOT");
	if (root == NULL)
		root = getenv("HOME");
	if (root == NULL)
		root = "";
	if (nFolder == CSIDL_PERSONAL)
		sub = "/My Documents";
	else if (nFolder == CSIDL_FONTS)
		sub = "/Windows/Fonts";
	else
		return 0;
	if (strlen(root) + strlen(sub) >= sizeof(path))
		return 0;
	strcpy(path, root);
	strcat(path, sub);
	if (fCreate)
		make_dirs(path);
	size_t i;
	for (i = 0; path[i]; i++)
		lpszPath[i] = path[i] == '/' ? '\\' : (unsigned char)path[i];
	lpszPath[i] = 0;
	return 1;
}

int GetForegroundWindow(void)
{
	return 0;
}

int SetForegroundWindow(int hWnd)
{
	return 0;
}

int SipShowIM(int flag)
{
	return 0;
}

/* The SIP info keeps the size the caller set and is otherwise empty: no keyboard rectangle. */
int SipGetInfo(uint32_t *pSipInfo)
{
	memset(pSipInfo + 1, 0, pSipInfo[0] - sizeof(uint32_t));
	return 1;
}
