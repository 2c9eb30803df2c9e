#!/bin/sh
# NVRClient's run preparation: run it from the run folder (see README, "NVRClient").
# - plain grey placeholder skins for the PTZ page (C:\ProgramData\NVR\NVRClient\Skins\*.png), whose
#   buttons are drawn only by their skins;
# - when the NVR has no user list yet, one with the recorder's root/admin account, the account
#   the client logs in with to the local server on its first start.
# The file names are the Windows paths as NVRClient reads them (plain names under Mono).
png='iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAIAAABvFaqvAAAAHUlEQVR42mOYQCXAMGrQqEGjBo0aNGrQqEEDbxAA2brMLgruGx0AAAAASUVORK5CYII='
for name in PTZCameraControlBg PTZSettingBg PTZMenuBg2 Plus Plus_2 Minus Minus_2 \
    OSD_Up OSD_Down OSD_Left OSD_Right OSD_Up2 OSD_Down2 OSD_Left2 OSD_Right2; do
  echo "$png" | base64 -d > "C:\\ProgramData\\NVR\\NVRClient\\Skins\\$name.png"
done
for btn in Up Down Left Right LeftUp RightUp LeftDown RightDown Home; do
  echo "$png" | base64 -d > "C:\\ProgramData\\NVR\\NVRClient\\Skins\\btn$btn.BackgroundImage.png"
  echo "$png" | base64 -d > "C:\\ProgramData\\NVR\\NVRClient\\Skins\\btn$btn.BackgroundImage_2.png"
done

users='C:\ProgramData\NVR\Web\xml\user.xml'
if [ ! -f "$users" ]; then
  cat > "$users" <<'XML'
<User>
  <UserData><ID>root</ID><PW>admin</PW><CommonCheck>1</CommonCheck><LeftTabCheck>1111</LeftTabCheck><CameraEnable>11111111111111111111111111111111</CameraEnable><SetupCheck>1111111</SetupCheck></UserData>
</User>
XML
fi
