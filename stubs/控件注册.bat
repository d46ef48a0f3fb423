#!/bin/sh
# Stand-in for the application's control-registration batch, which the setup package installs
# beside the program and which registers the program's controls on Windows. MyInstaller starts
# it after install; here it only leaves a mark in its own folder saying that it ran.
echo "控件注册.bat ran" > "$(dirname "$0")/控件注册.ran"
